using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DalvaRia.Sidebar.Gadget_Manager
{
    static class GadgetDllLoader
    {
        /// <summary>
        /// A new instance of the Gadget subclass in the DLL, or null when the file is missing, its
        /// hash is not dllHash, or it holds no gadget.
        /// </summary>
        internal static Gadget LoadGadget(string dllPath, string dllHash)
        {
            if (string.IsNullOrEmpty(dllPath) || !File.Exists(dllPath) || Security.HashFile(dllPath, "") != dllHash)
                return null;

            try
            {
                Assembly assembly = Assembly.Load(File.ReadAllBytes(dllPath));
                Type type = assembly.GetTypes().FirstOrDefault(t => typeof(Gadget).IsAssignableFrom(t) && !t.IsAbstract);
                return type == null ? null : (Gadget)Activator.CreateInstance(type);
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Core.DllLoader", "\"" + dllPath + "\": " + ex.Message);
                return null;
            }
        }
    }
}
