/*
 * Code-behind for the income tracker control, which binds to the QBMoneyBarViewModal singleton and
 * loads its grid data in stages. The constructor queues entity data and then customer data at
 * ApplicationIdle priority. It also hooks DispatcherInactive, so remaining grid data loads on each
 * idle pass until LoadRemainingMoneybarGridData reports nothing left and IsDataLoaded is set. On
 * load, a window-procedure hook is installed: close or destroy reports time spent and releases the
 * entity factory, and a custom message copies an id into caller memory. Refresh clears the cache
 * and repeats the load sequence, and GetFtuRect gives screen rectangles for three tour targets.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using QBMoneyBar.Utils;
namespace QBMoneyBar
{
  using System.Windows.Threading;
  using ManagedCommon.Utils;
  using ManagedCommon.Utils.Tracing;

  using System.Windows.Controls.Primitives;

  using QBMoneyBar.Model;
  using QBMoneyBar.ViewModel;
  using QBMoneyBar.Items;
  
  using DataAccess.QBMoneyBarEntityFactory;
  /// <summary>
  /// Interaction logic for MoneyBarView.xaml
  /// </summary>
  public partial class QBMoneyBarView
  {
    // Windows Message definitions.
    public const int WM_CLOSE = 0x0010;
    /// <summary>
    /// Besides WM_CLOSE, WndProc handles this message and WM_QBW_GETHAPID; every other message
    /// passes through untouched.
    /// </summary>
    public const int WM_DESTROY = 0x0002;
    public const int WM_QBW_GETHAPID = 1209;

    /// <summary>
    /// Static so the static idle handler can log total load time; each constructor call overwrites
    /// it.
    /// </summary>
    private static DateTime startTime;
    /// <summary>
    /// Set in WndProc on close or destroy, from startTime to that moment.
    /// </summary>
    public TimeSpan timeDiff;
    private ProxyToQb proxyToQb;

    /// <summary>
    /// Ids matched by GetFtuRect; any other id gives an empty rectangle.
    /// </summary>
    const int BUTTON_BAR_FTU_ID = 1041;
    const int FILTER_BAR_FTU_ID = 1042;
    const int BATCHACTION_FTU_ID = 1043;

    /// <summary>
    /// Initializes a new instance of the <see cref="QBMoneyBarView"/> class.
    /// </summary>
    public QBMoneyBarView()
    {
        // Taken before InitializeComponent, so measured times include building the UI.
        startTime = System.DateTime.Now;
        InitializeComponent();
        DataContext = QBMoneyBarViewModal.Instance;

      // ApplicationIdle work runs after pending higher-priority dispatcher work, and same-priority
      // items run in queue order, so entity data loads before customer data.
      Dispatcher.CurrentDispatcher.BeginInvoke(
                    (Action)DataAccess.QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData.LoadMoneyBarEntityData,
                    DispatcherPriority.ApplicationIdle);

      Dispatcher.CurrentDispatcher.BeginInvoke(
                  (Action)DataAccess.QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData.LoadMoneyBarCustomerData,
                  DispatcherPriority.ApplicationIdle);

      //Remaining income tracker grid data is loaded whenever the dispatcher goes idle
      Dispatcher.Hooks.DispatcherInactive += dispatchInactiveHandler;
      
      proxyToQb = new ProxyToQb();
    }

    /// <summary>
    /// This method is used to custom wndProc
    /// </summary>
    private IntPtr WndProc(IntPtr hwnd,int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        string timeSpent, HapID;

        switch (msg)
        {
          
            case WM_DESTROY:
            case WM_CLOSE:

                // Example: opened at 10:00:00.000 and closed at 10:00:05.250 sends "Time spent on
                // Income Tracker = 5250"; the long cast drops fractional milliseconds.
                timeDiff = (System.DateTime.Now - startTime);
                timeSpent = "Time spent on Income Tracker = ";
                timeSpent += System.Convert.ToString((long)timeDiff.TotalMilliseconds);
                proxyToQb.TrackTimeSpentOnIncomeTracker(timeSpent);

                // WM_CLOSE and WM_DESTROY share this block, so it runs once for each of those
                // messages received.
                QBMoneyBarEstimateEntityData.ReleaseMoneyBarEntityFactory();

                // Removal matches because the same static delegate instance was added in the
                // constructor and in refresh.
                this.Dispatcher.Hooks.DispatcherInactive -= dispatchInactiveHandler;

                break;
            // Copies only HapID.Length UTF-16 characters to the buffer at lParam, with no
            // terminator; a null or empty id copies nothing.
            case WM_QBW_GETHAPID: // WM_QBW_GETHAPID is a custom window message.
               
                HapID = QBMoneyBarViewModal.Instance.GetHapID();                
                if(!string.IsNullOrEmpty(HapID))
                    Marshal.Copy(HapID.ToCharArray(), 0, lParam, HapID.Length);
                break;            
        }
      
        // handled is never set, so every message, including those handled above, continues to
        // normal WPF processing.
        return IntPtr.Zero;
    }

    /// <summary>
    /// One shared delegate lets the static handler, the constructor and refresh add and remove the
    /// very same instance.
    /// </summary>
    private static EventHandler dispatchInactiveHandler = new EventHandler(QBMoneyBarView.DispatcherInactiveHandler);

    /// <summary>
    /// This method is used to adjust the position of vertical scrollbar (top will be appended)
    /// </summary>
    private void DataGrid1_LoadingRow(object sender, DataGridRowEventArgs e)
    {
      AdjustScrollBarPosition();
      // One-shot: after the first row loads the handler detaches itself; DataGrid1_Sorting
      // re-attaches it so each sort scrolls back to the top.
      DataGrid1.LoadingRow -= new EventHandler<DataGridRowEventArgs>(DataGrid1_LoadingRow);
    }

    /// <summary>
    /// this method adjust the vertical scrolbar position.
    /// </summary>
    private void AdjustScrollBarPosition()
    {
      // Snapping to the first row happens only after all idle loading has finished and the grid
      // has rows.
      if (QBMoneyBarDataRepository.Instance.IsDataLoaded && DataGrid1 != null && DataGrid1.Items.Count > 0)
      {
        DataGrid1.ScrollIntoView(DataGrid1.Items[0]);
      }
    }

    private void DataGrid1_ScrollChanged(object sender, ScrollChangedEventArgs e)
    {
      // The grid's first visual child is taken as its border; scroll changes while the mouse is
      // over it are left alone, others snap back to the first row.
      var presenter = VisualTreeHelper.GetChild(DataGrid1, 0) as Decorator;
      if (presenter != null && !presenter.IsMouseOver)
      {
        AdjustScrollBarPosition();
        e.Handled = true;
      }
    }

    /// <summary>
    /// Load row event aaded when column header clicked.
    /// For auto sroll bar position top as required.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DataGrid1_Sorting(object sender, DataGridSortingEventArgs e)
    {
      DataGrid1.LoadingRow += new EventHandler<DataGridRowEventArgs>(DataGrid1_LoadingRow);
    }

    /// <summary>
    /// Request 6283.
    /// Return the tour rectangle area for tour window.
    /// </summary>
    /// <param name="ftuId">Ftu id</param>
    /// <returns>
    /// Tour rectangle area.
    /// </returns>
    public Rect GetFtuRect(long ftuId)
    {
        // Stays (0,0,0,0) for an unrecognized id.
        Rect ftuRect = new Rect();
        switch (ftuId)
        {
            case BUTTON_BAR_FTU_ID:
                {
                    //the order cannot change. respectively
                    Point ulCorner = new Point(0, 0);
                    // Both corners go through PointToScreen, so the size is in screen pixels: a
                    // bar at screen (100,50) that is 200 wide at 150% scaling maps its right edge
                    // to 400, giving width 300.
                    ulCorner = this.ButtonBar.PointToScreen(ulCorner);
                    ftuRect.X = ulCorner.X;
                    ftuRect.Y = ulCorner.Y;

                    // ulCorner is reused as the local bottom-right corner before converting to
                    // screen coordinates.
                    ulCorner.X = this.ButtonBar.ActualWidth;
                    ulCorner.Y = this.ButtonBar.ActualHeight;

                    ulCorner = this.ButtonBar.PointToScreen(ulCorner);
                    ftuRect.Width = ulCorner.X - ftuRect.X;
                    ftuRect.Height = ulCorner.Y - ftuRect.Y;
                }
                break;
            case FILTER_BAR_FTU_ID:
                {
                    Point ulCorner = new Point(0, 0);
                    // Same corner-to-screen calculation as the button bar, applied to the filter
                    // bar.
                    ulCorner = this.FilterBar.PointToScreen(ulCorner);
                    ftuRect.X = ulCorner.X;
                    ftuRect.Y = ulCorner.Y;

                    ulCorner.X = this.FilterBar.ActualWidth;
                    ulCorner.Y = this.FilterBar.ActualHeight;

                    ulCorner = this.FilterBar.PointToScreen(ulCorner);
                    ftuRect.Width = ulCorner.X - ftuRect.X;
                    ftuRect.Height = ulCorner.Y - ftuRect.Y;
                }
                break;
            case BATCHACTION_FTU_ID:
                {
                    Point ulCorner = new Point(0, 0);
                    // Same calculation again for the batch action combo box.
                    ulCorner = this.BatchActionComboBox.PointToScreen(ulCorner);
                    ftuRect.X = ulCorner.X;
                    ftuRect.Y = ulCorner.Y;

                    ulCorner.X = this.BatchActionComboBox.ActualWidth;
                    ulCorner.Y = this.BatchActionComboBox.ActualHeight;

                    ulCorner = this.BatchActionComboBox.PointToScreen(ulCorner);
                    ftuRect.Width = ulCorner.X - ftuRect.X;
                    ftuRect.Height = ulCorner.Y - ftuRect.Y;
                }
                break;
            default:
                {
                }
                break;
        }

        return ftuRect;
    }

      /// <summary>
      /// Loads the remaining grid data whenever the dispatcher goes idle and unhooks itself once all data is loaded.
      /// </summary>
      /// <param name="sender">the dispatcher</param>
      /// <param name="args">event args</param>
      public static void DispatcherInactiveHandler ( object sender, EventArgs args )
      {
        // Each idle pass loads another portion; a false result means nothing remains, so the
        // handler detaches itself from the dispatcher passed as sender.
        if(!QBMoneyBarEstimateEntityData.LoadRemainingMoneybarGridData())
        {
          Dispatcher dispatcher = (Dispatcher)sender;
          dispatcher.Hooks.DispatcherInactive -= dispatchInactiveHandler;
          // Logs milliseconds since the constructor set startTime.
          ManagedCommon.Utils.Tracing.TraceMessage.Info("Total Load Time = " + (DateTime.Now - startTime).TotalMilliseconds.ToString());
          // Turns on the first-row scroll snapping in AdjustScrollBarPosition.
          QBMoneyBarDataRepository.Instance.IsDataLoaded = true;
        }
      }

        /// <summary>
        /// this method is the event handler for refresh button event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RefreshInMuButtonClicked(object sender, RoutedEventArgs e)
        {
            // Clearing IsDataLoaded stops scroll snapping until the reload finishes, and the
            // refresh button stays disabled meanwhile.
            QBMoneyBarDataRepository.Instance.IsDataLoaded = false;
            QBMoneyBarDataRepository.Instance.EnableMuRefreshButton = false;
            // The current data is closed and the cached transaction list cleared before the same
            // two idle loads are queued as in the constructor.
            QBMoneyBarEstimateEntityData.CloseMoneybar();

            QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList.Clear();

            Dispatcher.CurrentDispatcher.BeginInvoke(
                    (Action)QBMoneyBarEstimateEntityData.LoadMoneyBarEntityData,
                    DispatcherPriority.ApplicationIdle);

            Dispatcher.CurrentDispatcher.BeginInvoke(
                        (Action)QBMoneyBarEstimateEntityData.LoadMoneyBarCustomerData,
                        DispatcherPriority.ApplicationIdle);
            
            // The as-cast gives null if DataContext is another type; the resulting exception is
            // caught and only logged.
            if(QBMoneyBarDataRepository.Instance.CurrentView == MoneyBarView.MoneyBar_AllTransaction)
            {
                try
                {
                    //2023
                    (this.DataContext as QBMoneyBarViewModal).Isshowallbuttonvisible = false;
                }
                catch (Exception ex)
                {
                    TraceMessage.Error("crash from income tracker" + ex.Message);
                }
            }

            // Re-attached because the idle handler detached itself when the previous load
            // finished.
            Dispatcher.Hooks.DispatcherInactive += dispatchInactiveHandler;

        }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        
        // Hooked here rather than in the constructor because the HwndSource exists only once the
        // control is in a window; its handle is stored as QBParent.
        HwndSource source = (HwndSource)HwndSource.FromVisual(this);
        source.AddHook(WndProc);
        QBMoneyBarDataRepository.Instance.QBParent = source.Handle;
    }

    private void CustomerCombo_DropDownOpened(object sender, EventArgs e)
    {
        // Each drop-down records its own tracking code when opened.
        Tracking.TrackEvent(Utils.Constant.TrackingCode.CustomerComboBox_Clicked);
    }
    
    private void TxnType_DropDownOpened(object sender, EventArgs e)
    {
        Tracking.TrackEvent(Utils.Constant.TrackingCode.TypeComboBox_Clicked);
    }

    private void TxnStatus_DropDownOpened(object sender, EventArgs e)
    {
        Tracking.TrackEvent(Utils.Constant.TrackingCode.StatusComboBox_Clicked);
    }

    private void DateType_DropDownOpened(object sender, EventArgs e)
    {
        Tracking.TrackEvent(Utils.Constant.TrackingCode.DateFilterComboBox_Clicked);
    }
  }
}
