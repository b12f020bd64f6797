/*
 * Turns [Serializable] objects into bytes with BinaryFormatter and back, either in memory or
 * through files. ToFile creates the target folder before writing. FromFile returns null for a
 * missing file, an unreadable one, or an object of the wrong type, and logs only the errors.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace DalvaRia.Sidebar.Utils
{
    /// <summary>
    /// Binary form of the [Serializable] objects that the settings stores and the gadget lists
    /// keep.
    /// </summary>
    internal static class Serializer
    {
        internal static byte[] ToBytes(object value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                // ToArray copies the written bytes out before the using block disposes the stream.
                return stream.ToArray();
            }
        }

        internal static object FromBytes(byte[] data)
        {
            // Any bytes that are not a valid serialized object make Deserialize throw. This method
            // lets the exception through; FromFile is the one that catches it.
            using (MemoryStream stream = new MemoryStream(data))
                return new BinaryFormatter().Deserialize(stream);
        }

        internal static void ToFile(string path, object value)
        {
            // CreateDirectory does nothing when the folder exists. A bare file name has an empty
            // directory part, which CreateDirectory rejects, so the path needs a folder.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, ToBytes(value));
        }

        /// <summary>
        /// A missing or unreadable file gives null.
        /// </summary>
        internal static T FromFile<T>(string path) where T : class
        {
            try
            {
                // "as T" gives null when the stored object is of another type, so a type mismatch
                // also returns null, without a log entry.
                return File.Exists(path) ? FromBytes(File.ReadAllBytes(path)) as T : null;
            }
            catch (Exception ex)
            {
                // Read and deserialize errors are logged and turned into null.
                Logger.WriteLog("Core.Serializer", "\"" + path + "\" could not be read: " + ex.Message);
                return null;
            }
        }
    }
}
