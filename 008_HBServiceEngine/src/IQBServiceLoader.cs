using System;
using System.Collections.Generic;
using System.Linq;

namespace HBServiceEngine
{
    /// <summary>
    /// QBServiceLoader returns an empty list, never null, even when the finder returns null.
    /// </summary>
    public interface IQBServiceLoader
    {
        /*
         * Arguments: a service finder and a callback to be notified when a service completes its work
         * Return Type: list of the loaded services.
         * Functionality: Creates the IQBService objects from the DLLs found by the finder and put them to the list 
         * If any DLL fails to load, skip it and move further.
         */
        List<IQBService> LoadServices( IQBServiceFinder srvFinder, WORKCOMPLETEDUI callbackUI );

    }
}
