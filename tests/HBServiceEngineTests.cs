/*
 * Tests the service engine's finder, loader and new-card view model without a real HomeBase
 * install. The finder runs against a HomeBase folder that the test makes and then removes beside
 * the engine assembly. The loader gets its paths from ListFinder, which hands over a fixed list.
 * The card view model is checked by recording which of its events fire on each run of its add
 * command.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HBServiceEngine;
using Xunit;

namespace Enterprise.Tests
{
    public class HBServiceEngineTests
    {
        /// <summary>
        /// Gives the loader exactly the paths a test sets. Left unset, Paths stays null, and the
        /// second loader check relies on that.
        /// </summary>
        private class ListFinder : IQBServiceFinder
        {
            public List<string> Paths;
            public List<string> GetServiceDllNames() { return Paths; }
        }

        [Fact]
        public void FinderListsOneDllPerHomeBaseSubfolder()
        {
            // The finder is expected to look in a HomeBase folder beside the engine assembly, so
            // any leftover from an earlier run is removed first. With no folder it must return
            // null, not an empty list.
            string engineDir = Path.GetDirectoryName(typeof(QBServiceFinder).Assembly.Location);
            string homeBase = Path.Combine(engineDir, "HomeBase");
            if (Directory.Exists(homeBase))
                Directory.Delete(homeBase, true);
            Assert.Null(new QBServiceFinder().GetServiceDllNames());

            Directory.CreateDirectory(Path.Combine(homeBase, "HBIpp"));
            Directory.CreateDirectory(Path.Combine(homeBase, "GenericServices"));
            try
            {
                List<string> paths = new QBServiceFinder().GetServiceDllNames();
                // Backslashes become slashes and the list is sorted, so the check holds whatever
                // separator and order the finder gives. Each subfolder X must give
                // HomeBase/X/X.dll.
                Assert.Equal(
                    new[] { Path.Combine(homeBase, "GenericServices", "GenericServices.dll"), Path.Combine(homeBase, "HBIpp", "HBIpp.dll") },
                    paths.Select(p => p.Replace('\\', '/')).OrderBy(p => p));
            }
            finally
            {
                Directory.Delete(homeBase, true);
            }
        }

        [Fact]
        public void LoaderSkipsBadFilesAndAssembliesWithoutServiceCreator()
        {
            string engineDll = typeof(QBServiceLoader).Assembly.Location;
            // A path that does not exist and the engine's own assembly: both must be skipped, so
            // the loader gives no services rather than throwing.
            var finder = new ListFinder { Paths = new List<string> { engineDll + ".missing.dll", engineDll } };

            Assert.Empty(new QBServiceLoader().LoadServices(finder, null));
            Assert.Empty(new QBServiceLoader().LoadServices(new ListFinder(), null));
        }

        [Fact]
        public void CardIsAddedOnlyAfterBothValidationStages()
        {
            var vm = new NewCreditCardViewModel();
            var raised = new List<string>();
            bool localOk = false, remoteOk = false;
            vm.LocalValidateCreditCard += (s, e) => { raised.Add("local"); e.ValidationStatus = localOk; };
            vm.ValidateCreditCard += (s, e) => { raised.Add("remote"); e.ValidationStatus = remoteOk; };
            vm.NewCreditCardAdded += (s, e) => { raised.Add("added:" + e._newcreditcard.Type); };

            // Three runs. First the local check fails, so only "local" is raised. Then the remote
            // check fails, giving "local", "remote". Then both pass, and only then is the card
            // added, its Type pinned by the expected list as VISA.
            vm.AddNewCreditCardCommand.Execute(null);
            localOk = true;
            vm.AddNewCreditCardCommand.Execute(null);
            remoteOk = true;
            vm.AddNewCreditCardCommand.Execute(null);

            Assert.Equal(new[] { "local", "local", "remote", "local", "remote", "added:VISA" }, raised);
        }
    }
}
