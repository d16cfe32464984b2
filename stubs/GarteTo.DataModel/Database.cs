// Stand-in for the maker's schema engine (GarteTo.DataModel): a database structure and its
// snapshots. Xml mode writes the structure as XML; Binary mode writes it gzip-compressed, in
// files with the compressed extension.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using GarteTo.DataModel.Serialization;

namespace GarteTo.DataModel.Serialization
{
    public enum SerializationMode { Xml, Binary }

    public static class SerializationInfo
    {
        public const string CompressedFileExtension = "dbsnap";
    }
}

namespace GarteTo.DataModel.MsSql
{
    [Serializable]
    public class Database
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(Database));

        public Database() { this.Objects = new List<DatabaseObject>(); }

        [XmlAttribute] public string Name { get; set; }

        public List<DatabaseObject> Objects { get; set; }

        /// <summary>Reads a snapshot in the mode its extension names.</summary>
        public static Database Read(string path)
        {
            return Read(path, ModeOf(path));
        }

        public static Database Read(string path, SerializationMode mode)
        {
            using (Stream file = File.OpenRead(path))
            using (Stream stream = mode == SerializationMode.Binary ? new GZipStream(file, CompressionMode.Decompress) : file)
                return (Database)Serializer.Deserialize(stream);
        }

        /// <summary>Writes a snapshot in the mode its extension names.</summary>
        public void Write(string path)
        {
            this.Write(path, ModeOf(path));
        }

        public void Write(string path, SerializationMode mode)
        {
            using (Stream file = File.Create(path))
            using (Stream stream = mode == SerializationMode.Binary ? new GZipStream(file, CompressionMode.Compress) : file)
                Serializer.Serialize(stream, this);
        }

        private static SerializationMode ModeOf(string path)
        {
            return string.Equals(Path.GetExtension(path), "." + SerializationInfo.CompressedFileExtension, StringComparison.OrdinalIgnoreCase)
                ? SerializationMode.Binary : SerializationMode.Xml;
        }
    }
}
