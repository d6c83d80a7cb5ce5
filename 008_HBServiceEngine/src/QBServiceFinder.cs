/*
 * Finds service DLLs by a naming rule: each subfolder of the HomeBase folder beside the running
 * assembly should hold a DLL named after that subfolder.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using ManagedCommon.Utils.Tracing;


namespace HBServiceEngine
{
    public class QBServiceFinder : IQBServiceFinder
    {
        public List<string> GetServiceDllNames()
        {
            try
            {
                List<string> serviceDllNames = new List<string>();
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                path += "\\HomeBase\\";

                DirectoryInfo di = new DirectoryInfo(path);

                DirectoryInfo[] dirDetails = di.GetDirectories();                

                foreach (DirectoryInfo dirInfo in dirDetails)
                {
                    // A subfolder named Foo gives <assembly dir>\HomeBase\Foo\Foo.dll. Whether the
                    // file exists is not checked here.
                    serviceDllNames.Add(dirInfo.FullName + "\\" + dirInfo.Name + ".dll");
                }
                return serviceDllNames;
            }
            catch (Exception e)
            {
                TraceMessage.Error("Error while loading " + e.Message); 
            }
            // This is reached only after an exception, such as a missing HomeBase folder. The
            // caller then gets null rather than an empty list.
            return null;
        }
    }
}
