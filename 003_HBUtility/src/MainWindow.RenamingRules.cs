using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using OLB_AliasesMgmt.WPF.Model;
using OLB_AliasesMgmt.WPF.View;
using OLB_AliasesMgmt.WPF.ViewModel;

namespace HBUtility
{
    /// <summary>
    /// The core's part for the online banking renaming rules (004): the rules that QBONLI32.DLL
    /// keeps in the file that QBONLI32_RULES names (RenamingRules.xml beside the exe at first) go
    /// to the rule list, again each time the list asks the core to reload them; the suggested
    /// rules come from RenamingSuggestions.txt beside the exe, one "description TAB payee TAB
    /// category" a line.
    /// </summary>
    public partial class MainWindow
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void RulesLoader(string rulesXml);

        // The stand-in's own export: QBOLB_RunAliasMgmtUI hands the rules it keeps to this loader.
        [DllImport("QBONLI32.DLL")]
        private static extern void QBOLB_SetAliasMgmtUILoader(RulesLoader loader);

        private static readonly RulesLoader LoadRules = rulesXml => NewRuleRepository.Instance.LoadData(rulesXml);

        private static string RulesFile()
        {
            string path = Environment.GetEnvironmentVariable("QBONLI32_RULES");
            if (string.IsNullOrEmpty(path))
            {
                path = BesideExe("RenamingRules.xml");
                Environment.SetEnvironmentVariable("QBONLI32_RULES", path);
            }
            return path;
        }

        private void RenamingRules_Click(object sender, RoutedEventArgs e)
        {
            IntPtr handle = new WindowInteropHelper(this).Handle;
            NewRuleRepository.Instance.QBParent = handle;
            NewRuleRepository.Instance.LoadData(File.ReadAllText(RulesFile()));
            QBOLB_SetAliasMgmtUILoader(LoadRules);
            new RuleListWindow(new RuleListViewModel(handle)) { Owner = this }.Show();
        }

        private void SuggestedRules_Click(object sender, RoutedEventArgs e)
        {
            // The created rules go to the same rules file.
            RulesFile();
            NewRuleRepository.Instance.InitializeRepositoryForAutoRules();
            foreach (string line in File.ReadAllLines(BesideExe("RenamingSuggestions.txt")))
            {
                string[] fields = line.Split('\t');
                if (fields.Length >= 2)
                {
                    NewRuleRepository.Instance.AutoCreateRulesList.Add(new RuleModel(fields[0], fields[1], fields.Length > 2 ? fields[2] : ""));
                }
            }
            new RuleListViewModel(new WindowInteropHelper(this).Handle).LaunchAutoCreateRuleWindow();
        }
    }
}
