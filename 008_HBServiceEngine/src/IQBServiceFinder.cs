/*
 * Contract for supplying the file paths of service DLLs to a loader.
 */
using System.Collections.Generic;

namespace HBServiceEngine
{
    public interface IQBServiceFinder
    {
        List<string> GetServiceDllNames();
    }
}
