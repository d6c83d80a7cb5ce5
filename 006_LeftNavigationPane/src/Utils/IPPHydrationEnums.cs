using System;
using System.Linq;

namespace LeftNavigationPane.Utils
{
    //
    // Summary:
    //     Hydration Context: Enumeration of all the MCTS User Type
    //
    public enum Context
    {
        //
        // Summary:
        //     The User is brand new user; Context during first launch operation for this app instance
        AppLaunch,
        //
        // Summary:
        //     The user is launching an app from the AppCenter; Context will be set during launch of App
        AppCenter,
        //
        // Summary:
        //     The user has logged into an account in this app; context during login
        AccountMgmt,
        //
        // Summary:
        //     The user is purchasing new app; Context during app purchase at IPP
        AppPurchase,
        //
        // Summary:
        //     The user has activated/opted or not Opted new app/feature; Context during app activation at IPP
        AppActivation,
        //
        // Summary:
        //     User customized context
        UserDefined
    }

    //
    // Summary:
    //     Hydration Context: Enumeration of hydration types
    //
    public enum HydrationContext
    {
        //
        // Summary:
        //     The hydration context is normal hydration triggered by IPP transactions (e.g. app purchase etc)
        IPPHydration,
        //
        // Summary:
        //     The hydration appears during login hydration
        IAMHydration
    }


}
