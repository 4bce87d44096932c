/*
 * Static process-wide state: a version string and two cloud-mode flags.
 */
using System;

namespace Wellavio
{
    class WellavioGlobals
    {
        public static string Version;

        public static bool WeAreProxyCloud = false;
        public static bool WeAreVpnCloud = false;
    }
}
