/*
 * Round-trips a Hashtable through BinaryFormatter bytes wrapped in Base64 text, so the string from
 * ToBase64 can be read back by FromBase64 into an existing table.
 */
using System.IO;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;


public static class HashtableExtention {
    public static void FromBase64(this Hashtable self, string textData) {
        Hashtable htsLoad = null;
        try {
            MemoryStream a_stream = new MemoryStream(System.Convert.FromBase64String(textData), false);
            htsLoad = (Hashtable)new BinaryFormatter().Deserialize(a_stream);
        } catch (System.Exception e) {
            Debug.LogWarning(e.ToString());
        }
        
        // The target is cleared even when decoding failed, so bad or empty input leaves an empty
        // table instead of the old contents.
        self.Clear();
        if (null == htsLoad) {
            return;
        }

        foreach (DictionaryEntry pair in htsLoad) {
            self.Add(pair.Key, pair.Value);
        }
    }

    public static string ToBase64(this Hashtable self) { 
        var binaryFmt = new BinaryFormatter();
        var stream = new MemoryStream();
        binaryFmt.Serialize(stream, self);
        stream.Close();

        // ToArray still returns the written bytes after Close on a MemoryStream.
        return System.Convert.ToBase64String(stream.ToArray());
    }
}
