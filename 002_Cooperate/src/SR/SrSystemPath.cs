/*
 * Builds the config file path by joining sr.conf onto SysPath.AppliFolder.
 */
using System.IO;
using DalnoBex;

namespace Cooperate.SR
{
    /// <summary>
    /// SR共通パス
    /// </summary>
    internal static class SrSystemPath
    {
        internal static string GetConfigPath()
        {
            return Path.Combine(SysPath.AppliFolder,"sr.conf");
        }
        
    }
    
}
