/*
 * Contracts for settings that read and write files, and for objects restored from them.
 */
namespace EscapeEngine
{
    public interface IXmlSerialization
    {
        void WriteFile(string path);
        void ReadFile(string path);
    }

    public interface ISerializableObject
    {
        void Save();
        void Restore(IXmlSerialization settings);
    }
}
