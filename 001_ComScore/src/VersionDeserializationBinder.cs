using System;
using System.Reflection;
using System.Runtime.Serialization;

/// <summary>
/// Binds the game's own types to the current assembly, whatever assembly version the save file
/// recorded, so saves from older builds still load. Other types are left to the formatter.
/// </summary>
public sealed class VersionDeserializationBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        return Assembly.GetExecutingAssembly().GetType(typeName);
    }
}
