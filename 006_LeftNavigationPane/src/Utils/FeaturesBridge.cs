/*
 * Sends numeric feature-tracking codes to a native library. FEATURESBRIDGE declares the two
 * exported functions. Tracking wraps each call so that any exception, such as a failure to load
 * the library, is traced rather than passed to the caller.
 */
using System;
using System.Runtime.InteropServices;
using ManagedCommon.Utils.Tracing;

namespace LeftNavigationPane.Utils
{
    class FEATURESBRIDGE
    {

        /// <summary>
        /// No calling convention is given here, so the platform default applies, while the second
        /// import uses Cdecl. Each declaration has to match its native export.
        /// </summary>
        [DllImport("FeaturesBridge.DLL")]
        public static extern void TrackFormObjEvent(
          UInt64 code);

        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern void TrackCustomizeViewBalancesEvents(
          UInt64 code);
    }
    public class Tracking
    {
        public Tracking()
        {
        }

        #region Tracking Events

        public static void TrackEvent(Constants.TrackingCode code)
        {
            try
            {
                // The enum code is widened to an unsigned 64-bit value before the native call.
                FEATURESBRIDGE.TrackFormObjEvent((UInt64)code);
            }
            catch (Exception ex)
            {
                TraceMessage.Error( ex.ToString() );
            }
        }

        public static void TrackCustomizeViewAccountBalancesEvent(Constants.CustomizeViewBalancesTrackingCode code)
        {
            try
            {
                FEATURESBRIDGE.TrackCustomizeViewBalancesEvents((UInt64)code);
            }
            catch (Exception ex)
            {
                TraceMessage.Error(ex.ToString());
            }
        }

        #endregion
    }
}
