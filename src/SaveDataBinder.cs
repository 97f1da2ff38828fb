using System;
using System.Runtime.Serialization;

/// <summary>
/// Lets only the expected save data type through when reading a save file.
/// </summary>
sealed class SaveDataBinder : SerializationBinder {
    readonly Type allowedType;

    public SaveDataBinder(Type allowedType) {
        this.allowedType = allowedType;
    }

    /// <summary>
    /// Only an exact full type name match binds; the assembly name is ignored.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName) {
        if (typeName == allowedType.FullName)
            return allowedType;

        // Any other type name in the stream aborts deserialization instead of creating an
        // unexpected object.
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}
