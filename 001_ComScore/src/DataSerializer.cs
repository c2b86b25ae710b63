/*
 * Converts objects to and from XML with XmlSerializer and to and from binary with BinaryFormatter,
 * using files, strings, Unity Resources text assets or byte arrays. Errors inside the serializer
 * calls are caught and logged with Debug.LogError instead of thrown, so readers hand back
 * default(T) or null and writers simply return. Callers must therefore check results for default
 * or null. DeserializeXmlInResources loads a TextAsset and passes its text on to DeserializeXml.
 * Each binary method first sets the MONO_REFLECTION_SERIALIZER environment variable and then
 * attaches a VersionDeserializationBinder to a fresh formatter.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class DataSerializer
{
    public static void SerializeXmlToFile<T>(T dataObject, string dataFilePath)
    {
        try
        {
            // StreamWriter with only a path creates the file or overwrites an existing one rather
            // than appending.
            using (StreamWriter sw = new StreamWriter(dataFilePath))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(sw, dataObject);
            }
        }
        catch (Exception exception)
        {
            Debug.LogError(exception);
        }
    }

    public static T DeserializeXmlInResources<T>(string dataFileInResources)
    {
        T dataObject = default(T);

        // When no TextAsset exists at this Resources path, Load returns null and default(T) is
        // returned without any log entry.
        TextAsset dataText = Resources.Load<TextAsset>(dataFileInResources);
        if (dataText != null)
        {
            dataObject = DeserializeXml<T>(dataText.text);
        }

        return dataObject;
    }

    public static T DeserializeXml<T>(string xmlContent)
    {
        T dataObject = default(T);

        try
        {
            XmlDocument xmlDocument = new XmlDocument();
            // With a null resolver, LoadXml does not fetch external resources referenced by the
            // document, such as external DTDs.
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(xmlContent);

            // The serializer reads from the already parsed DOM, so malformed XML fails in LoadXml
            // before deserialization starts.
            XmlReader reader = new XmlNodeReader(xmlDocument);
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            System.Object dataObj = serializer.Deserialize(reader);

            // Casting null to a value type T would throw, so a null result keeps default(T)
            // instead.
            if (dataObj != null)
            {
                dataObject = (T)dataObj;
            }
        }
        catch (Exception exception)
        {
            Debug.LogError(exception);
        }

        return dataObject;
    }

    public static T DeserializeXmlFromFile<T>(string dataFilePath)
    {
        T dataObject = default(T);

        try
        {
            // FileMode.Open throws when the file is missing; the catch logs this and default(T) is
            // returned.
            using (FileStream fs = new FileStream(dataFilePath, FileMode.Open))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                System.Object dataObj = serializer.Deserialize(fs);

                if (dataObj != null)
                {
                    dataObject = (T)dataObj;
                }
            }
        }
        catch (Exception exception)
        {
            Debug.LogError(exception);
        }

        return dataObject;
    }

    public static void SerializeBinaryData(object dataObject, string dataFilePath)
    {
        try
        {
            EnableMonoReflectionSerializer();
            using (FileStream fs = new FileStream(dataFilePath, FileMode.OpenOrCreate))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new VersionDeserializationBinder();
                bf.Serialize(fs, dataObject);
            }
        }
        catch (Exception exception)
        {
            Debug.LogError(exception);
        }
    }

    public static byte[] SerializeBinaryData(object dataObject)
    {
        try
        {
            EnableMonoReflectionSerializer();
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new VersionDeserializationBinder();
                bf.Serialize(ms, dataObject);
                ms.Flush();
                // ToArray copies the whole buffer regardless of the stream position; on any
                // failure the method returns null instead.
                return ms.ToArray();
            }
        }
        catch (Exception exception)
        {
            Debug.LogError(exception);
        }

        return null;
    }

    public static System.Object DeserializeBinaryData(string dataFilePath)
    {
        try
        {
            EnableMonoReflectionSerializer();
            using (FileStream fs = new FileStream(dataFilePath, FileMode.Open))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new VersionDeserializationBinder();
                // Returning inside the using still disposes the stream after Deserialize; callers
                // must cast the untyped result themselves.
                return bf.Deserialize(fs);
            }
        }
        catch (Exception exception)
        {
            Debug.LogError(exception);
        }

        return null;
    }

    public static System.Object DeserializeBinaryData(byte[] data)
    {
        try
        {
            EnableMonoReflectionSerializer();
            // A null array makes the MemoryStream constructor throw, which is caught, logged and
            // turned into a null result.
            using (MemoryStream ms = new MemoryStream(data))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new VersionDeserializationBinder();
                return bf.Deserialize(ms);
            }
        }
        catch (Exception exception)
        {
            Debug.LogError(exception);
        }

        return null;
    }

    static void EnableMonoReflectionSerializer()
    {
        // The variable is set for the current process only, and repeating the call just writes the
        // same value again.
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
    }
}
