using System;
using System.Collections.Generic;
using QBFormNavBar.Properties;

namespace QBFormNavBar.Model
{
    /// <summary>
    /// A form's ribbon. The constructor fills _dataCollection with the entries that every form shares,
    /// under their Key* names; the form's own class then adds its entries and edits the shared ones.
    /// The view that it is given shows the entries, and a click on one comes back to ProxyToQBForms,
    /// which sends it to the core.
    /// </summary>
    public abstract class BaseRibbonControl
    {
        /// <summary>
        /// The entries by their Key* name, in the order in which they were first added.
        /// </summary>
        protected Dictionary<string, ControlData> _dataCollection = new Dictionary<string, ControlData>();

        /// <summary>
        /// The shared entries send the core their Key* name: the buttons of the form's own
        /// transaction bar through HandleTxnBtn, the ribbon's other buttons through HandlePTxnBtn.
        /// </summary>
        protected BaseRibbonControl(CommonControls ctrlObj)
        {
            AddShared(StringResources.KeyNewButton, new ButtonData(), StringResources.LabelNewButton, ControlType.TxnBtn);
            AddShared(StringResources.KeyPreviousButton, new ButtonData(), StringResources.LabelPreviousButton, ControlType.TxnBtn);
            AddShared(StringResources.KeyNextButton, new ButtonData(), StringResources.LabelNextButton, ControlType.TxnBtn);
            AddShared(StringResources.KeyFindButton, new ButtonData(), StringResources.LabelFindButton, ControlType.TxnBtn);
            AddShared(StringResources.KeySaveButton, new MenuItemData(), StringResources.LabelSaveMenuItem, ControlType.TxnBtn);
            AddShared(StringResources.KeyVoidButton, new MenuItemData(), StringResources.LabelVoidMenuItem, ControlType.TxnBtn);
            AddShared(StringResources.KeyDuplicateButton, new ButtonData(), StringResources.LabelDuplicateButton, ControlType.TxnBtn);
            AddShared(StringResources.KeyMemorizeButton, new ButtonData(), StringResources.LabelMemorizeButton, ControlType.TxnBtn);
            AddShared(StringResources.KeyMarkAsButton, new ButtonData(), StringResources.LabelMarkAsButton, ControlType.TxnBtn);
            AddShared(StringResources.KeyPrintButton, new MenuItemData(), StringResources.LabelPrintMenuItem, ControlType.TxnBtn);
            AddShared(StringResources.KeyPreviewButton, new MenuItemData(), StringResources.LabelPreviewMenuItem, ControlType.TxnBtn);
            AddShared(StringResources.KeyEmailButton, new MenuItemData(), StringResources.LabelEmailMenuItem, ControlType.TxnBtn);
            AddShared(StringResources.KeyPrintLaterChkBox, new CheckBoxData(), StringResources.LabelPrintLaterChkBox, ControlType.TxnBtn);
            AddShared(StringResources.KeyEmailLaterChkBox, new CheckBoxData(), StringResources.LabelEmailLaterChkBox, ControlType.TxnBtn);
            AddShared(StringResources.KeyAttachButton, new ButtonData(), StringResources.LabelAttachButton, ControlType.TxnBtn);
            AddShared(StringResources.KeyTxnHistButton, new ButtonData(), StringResources.LabelTxnHistButton, ControlType.TxnBtn);
            AddShared(StringResources.KeyTxnJrnlButton, new ButtonData(), StringResources.LabelTxnJrnlButton, ControlType.TxnBtn);
            AddShared(StringResources.KeyQuickRptButton, new ButtonData(), StringResources.LabelQuickRptButton, ControlType.TxnBtn);
            AddShared(StringResources.KeySavePDFButton, new MenuItemData(), StringResources.LabelSavePDFMenuItem, ControlType.PTxnBtn);
            AddShared(StringResources.KeyEmailInvNfilesButton, new MenuItemData(), StringResources.LabelEmailNfilesMenuItem, ControlType.PTxnBtn);
            AddShared(StringResources.KeyEmailBatchButton, new MenuItemData(), StringResources.LabelEmailBatchMenuItem, ControlType.PTxnBtn);
            AddShared(StringResources.KeyCustomizeTemplatesButton, new ButtonData(), StringResources.LabelCustomizeTemplatesButton, ControlType.PTxnBtn);
            AddShared(StringResources.KeyCreateInvButton, new ButtonData(), StringResources.LabelCreateInvButton, ControlType.PTxnBtn);
            AddShared(StringResources.KeyCreateItemsRecieptButton, new ButtonData(), StringResources.LabelCreateItemsRecieptButton, ControlType.PTxnBtn);
            // The view shows the entries once it is loaded, after the form's class has built them.
            ctrlObj.DataContext = this;
        }

        /// <summary>
        /// The entries, for the view.
        /// </summary>
        public IEnumerable<ControlData> Controls => _dataCollection.Values;

        /// <summary>
        /// Sends a clicked entry to the core through the export that its type names, then reports
        /// its TrackId when it has one.
        /// </summary>
        protected void ProxyToQBForms(ControlData data)
        {
            switch (data.Type)
            {
                case ControlType.QBCmd:
                    FormsFeaturesBridge.OnExecuteQBCommandQBFormNavBar(data.CmdValue);
                    break;
                case ControlType.TxnBtn:
                    FormsFeaturesBridge.HandleTxnBtn(data.CmdValue);
                    break;
                case ControlType.PTxnBtn:
                    FormsFeaturesBridge.HandlePTxnBtn(data.CmdValue);
                    break;
                case ControlType.IPDPaymentBtnCmd:
                    FormsFeaturesBridge.HandlePaymentToolBarBtn(data.CmdValue);
                    break;
                case ControlType.IPDSalesBtnCmd:
                    FormsFeaturesBridge.HandleSalesToolBarBtn(data.CmdValue);
                    break;
                case ControlType.ActChk:
                    FormsFeaturesBridge.OnExecutePropertyChangedQBFormNavBar(data.CmdValue, "Checked");
                    break;
            }
            if (data.TrackId > 0)
            {
                FormsFeaturesBridge.TrackRibbonEvents((UInt64)data.TrackId);
            }
        }

        private void AddShared(string key, ControlData data, string label, ControlType type)
        {
            data.Label = label;
            data.ToolTipTitle = label;
            data.Type = type;
            data.CmdValue = key;
            data.Connect2Bridge = ProxyToQBForms;
            if (data is MenuItemData menuItem)
            {
                menuItem.Header = label;
            }
            _dataCollection[key] = data;
        }
    }
}
