// Stand-in for the shared studio engine's records cache (outside code): records of values kept in
// files of a cache folder, written and read back through a data serializer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Devart.Data.Oracle;

namespace Devart.SytaTor.Compare
{
    /// <summary>Row indices of a records cache, by record and column.</summary>
    public interface IRowIndicesCache
    {
        long Read(long recordIndex, int columnIndex);

        void Write(long[] indices);
    }
}

namespace Devart.SytaTor.Compare.Cache
{
    /// <summary>Writes values to a cache file and reads them back as the same values.</summary>
    public interface IDataSerializer
    {
        void Serialize(BinaryWriter writer, object value);

        object Deserialize(BinaryReader reader);
    }

    /// <summary>A large binary value given as a stream.</summary>
    public interface IBlobStream
    {
    }

    /// <summary>A cache of records whose values are row indices of a records storage.</summary>
    public interface IRecordsCache : IDisposable
    {
        long Count { get; }

        long Read(long recordIndex, int columnIndex);
    }

    /// <summary>The records of one side of a synchronization, by index.</summary>
    public interface ISyncRecordsStorage : IDisposable
    {
        object[] ReadRecord(long recordIndex);
    }

    /// <summary>
    /// Keeps the .NET value types, byte arrays, DBNull, null and the Oracle provider's value types
    /// under a type tag; other serializable values are written by the binary formatter.
    /// </summary>
    public class DataSerializer : IDataSerializer
    {
        private enum Tag : byte
        {
            Null, DbNull, Boolean, Byte, Int16, Int32, Int64, Single, Double, Decimal, String, DateTime,
            TimeSpan, DateTimeOffset, Guid, Bytes, Object, OracleNumber, OracleDate, OracleTimeStamp,
            OracleTimeStampTZ, OracleIntervalDS, OracleIntervalYM, OracleNull
        }

        public void Serialize(BinaryWriter writer, object value)
        {
            if (value == null) writer.Write((byte)Tag.Null);
            else if (value is DBNull) writer.Write((byte)Tag.DbNull);
            else if (value is bool) { writer.Write((byte)Tag.Boolean); writer.Write((bool)value); }
            else if (value is byte) { writer.Write((byte)Tag.Byte); writer.Write((byte)value); }
            else if (value is short) { writer.Write((byte)Tag.Int16); writer.Write((short)value); }
            else if (value is int) { writer.Write((byte)Tag.Int32); writer.Write((int)value); }
            else if (value is long) { writer.Write((byte)Tag.Int64); writer.Write((long)value); }
            else if (value is float) { writer.Write((byte)Tag.Single); writer.Write((float)value); }
            else if (value is double) { writer.Write((byte)Tag.Double); writer.Write((double)value); }
            else if (value is decimal) { writer.Write((byte)Tag.Decimal); writer.Write((decimal)value); }
            else if (value is string) { writer.Write((byte)Tag.String); writer.Write((string)value); }
            else if (value is DateTime) { writer.Write((byte)Tag.DateTime); writer.Write(((DateTime)value).ToBinary()); }
            else if (value is TimeSpan) { writer.Write((byte)Tag.TimeSpan); writer.Write(((TimeSpan)value).Ticks); }
            else if (value is DateTimeOffset)
            {
                DateTimeOffset offset = (DateTimeOffset)value;
                writer.Write((byte)Tag.DateTimeOffset);
                writer.Write(offset.Ticks);
                writer.Write(offset.Offset.Ticks);
            }
            else if (value is Guid) { writer.Write((byte)Tag.Guid); writer.Write(((Guid)value).ToByteArray()); }
            else if (SerializeOracle(writer, value)) { }
            else if (value is byte[])
            {
                byte[] bytes = (byte[])value;
                writer.Write((byte)Tag.Bytes);
                writer.Write(bytes.Length);
                writer.Write(bytes);
            }
            else
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // Throws SerializationException for a value type that is not serializable.
                    new BinaryFormatter().Serialize(stream, value);
                    writer.Write((byte)Tag.Object);
                    writer.Write((int)stream.Length);
                    writer.Write(stream.ToArray());
                }
            }
        }

        private static bool SerializeOracle(BinaryWriter writer, object value)
        {
            if (TextScriptBuilder.IsProviderNull(value))
            {
                writer.Write((byte)Tag.OracleNull);
                writer.Write(value.GetType().FullName);
            }
            else if (value is OracleNumber) { writer.Write((byte)Tag.OracleNumber); writer.Write(((OracleNumber)value).Value); }
            else if (value is OracleDate) { writer.Write((byte)Tag.OracleDate); writer.Write(((OracleDate)value).Value.ToBinary()); }
            else if (value is OracleTimeStamp)
            {
                OracleTimeStamp timeStamp = (OracleTimeStamp)value;
                writer.Write((byte)(timeStamp.Offset == null ? Tag.OracleTimeStamp : Tag.OracleTimeStampTZ));
                writer.Write(timeStamp.Value.ToBinary());
                if (timeStamp.Offset != null)
                    writer.Write(timeStamp.Offset.Value.Ticks);
            }
            else if (value is OracleIntervalDS) { writer.Write((byte)Tag.OracleIntervalDS); writer.Write(((OracleIntervalDS)value).Value.Ticks); }
            else if (value is OracleIntervalYM) { writer.Write((byte)Tag.OracleIntervalYM); writer.Write(((OracleIntervalYM)value).TotalMonths); }
            else return false;
            return true;
        }

        public object Deserialize(BinaryReader reader)
        {
            switch ((Tag)reader.ReadByte())
            {
                case Tag.Null: return null;
                case Tag.DbNull: return DBNull.Value;
                case Tag.Boolean: return reader.ReadBoolean();
                case Tag.Byte: return reader.ReadByte();
                case Tag.Int16: return reader.ReadInt16();
                case Tag.Int32: return reader.ReadInt32();
                case Tag.Int64: return reader.ReadInt64();
                case Tag.Single: return reader.ReadSingle();
                case Tag.Double: return reader.ReadDouble();
                case Tag.Decimal: return reader.ReadDecimal();
                case Tag.String: return reader.ReadString();
                case Tag.DateTime: return DateTime.FromBinary(reader.ReadInt64());
                case Tag.TimeSpan: return new TimeSpan(reader.ReadInt64());
                case Tag.DateTimeOffset:
                    long ticks = reader.ReadInt64();
                    return new DateTimeOffset(ticks, new TimeSpan(reader.ReadInt64()));
                case Tag.Guid: return new Guid(reader.ReadBytes(16));
                case Tag.Bytes: return reader.ReadBytes(reader.ReadInt32());
                case Tag.OracleNumber: return new OracleNumber(reader.ReadDecimal());
                case Tag.OracleDate: return new OracleDate(DateTime.FromBinary(reader.ReadInt64()));
                case Tag.OracleTimeStamp: return new OracleTimeStamp(DateTime.FromBinary(reader.ReadInt64()));
                case Tag.OracleTimeStampTZ:
                    DateTime local = DateTime.FromBinary(reader.ReadInt64());
                    return new OracleTimeStamp(new DateTimeOffset(local, new TimeSpan(reader.ReadInt64())));
                case Tag.OracleIntervalDS: return new OracleIntervalDS(new TimeSpan(reader.ReadInt64()));
                case Tag.OracleIntervalYM: return new OracleIntervalYM(0, reader.ReadInt32());
                case Tag.OracleNull:
                    // A null of the provider's type: its default value.
                    return Activator.CreateInstance(typeof(OracleNumber).Assembly.GetType(reader.ReadString(), true));
                case Tag.Object:
                    using (MemoryStream stream = new MemoryStream(reader.ReadBytes(reader.ReadInt32())))
                        return new BinaryFormatter().Deserialize(stream);
                default:
                    throw new InvalidDataException("The cache file is damaged.");
            }
        }
    }

    /// <summary>
    /// A file of records: each record as its values count and its values. Records are appended and
    /// read back by index.
    /// </summary>
    internal sealed class RecordsFile : IDisposable
    {
        private readonly FileStream stream;
        private readonly BinaryWriter writer;
        private readonly BinaryReader reader;
        private readonly IDataSerializer serializer;
        private readonly List<long> offsets = new List<long>();

        /// <summary>Creates the file.</summary>
        public RecordsFile(string path, IDataSerializer serializer)
        {
            this.serializer = serializer;
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
            writer = new BinaryWriter(stream);
            reader = new BinaryReader(stream);
            Path = path;
        }

        public string Path { get; }

        public long Count
        {
            get { return offsets.Count; }
        }

        public void Append(object[] values)
        {
            stream.Seek(0, SeekOrigin.End);
            offsets.Add(stream.Position);
            writer.Write(values.Length);
            foreach (object value in values)
                serializer.Serialize(writer, value);
            writer.Flush();
        }

        public object[] Read(long index)
        {
            if (index < 0 || index >= offsets.Count)
                throw new ArgumentOutOfRangeException(nameof(index));
            stream.Seek(offsets[(int)index], SeekOrigin.Begin);
            object[] values = new object[reader.ReadInt32()];
            for (int i = 0; i < values.Length; i++)
                values[i] = serializer.Deserialize(reader);
            return values;
        }

        public void Dispose()
        {
            stream.Dispose();
        }
    }

    /// <summary>
    /// Records of generated or compared rows kept in a file of the cache folder, deleted when
    /// disposed.
    /// </summary>
    public class SyncRecordsStorage : ISyncRecordsStorage
    {
        private readonly RecordsFile file;

        public SyncRecordsStorage(string cacheDirectory, IDataSerializer serializer)
        {
            file = new RecordsFile(System.IO.Path.Combine(cacheDirectory, Guid.NewGuid().ToString("N") + ".rec"), serializer);
        }

        public void AddRecord(object[] values)
        {
            file.Append(values);
        }

        public object[] ReadRecord(long recordIndex)
        {
            return file.Read(recordIndex);
        }

        public void Dispose()
        {
            file.Dispose();
            File.Delete(file.Path);
        }
    }

    /// <summary>
    /// Records of row indices (one per column) in a file of the cache folder. A provider stores the
    /// indices in its own number type by overriding Read and Write.
    /// </summary>
    public class RowIndicesCache : IRowIndicesCache, IRecordsCache
    {
        private readonly string cacheDirectory;
        private RecordsFile file;
        private object[] lastRecord;
        private long lastIndex = -1;

        /// <summary>The values of the record being written, one slot per column.</summary>
        protected object values;

        public RowIndicesCache(string cacheDirectory)
        {
            this.cacheDirectory = cacheDirectory;
        }

        public long Count
        {
            get { return file == null ? 0 : file.Count; }
        }

        /// <summary>Creates the cache file for records of this many columns.</summary>
        public void Open(int columnsCount)
        {
            if (file == null)
                file = new RecordsFile(Path.Combine(cacheDirectory, Guid.NewGuid().ToString("N") + ".idx"), new DataSerializer());
            values = new object[columnsCount];
        }

        public virtual long Read(long recordIndex, int columnIndex)
        {
            return ReadValue<long>(recordIndex, columnIndex);
        }

        public virtual void Write(long[] indices)
        {
            for (int i = 0; i < indices.Length; i++)
                ((object[])values)[i] = indices[i];
            WriteValues();
        }

        protected T ReadValue<T>(long recordIndex, int columnIndex)
        {
            if (file == null)
                throw new InvalidOperationException("The cache is not open.");
            if (recordIndex != lastIndex)
            {
                lastRecord = file.Read(recordIndex);
                lastIndex = recordIndex;
            }
            return (T)lastRecord[columnIndex];
        }

        protected void WriteValues()
        {
            if (file == null)
                throw new InvalidOperationException("The cache is not open.");
            file.Append((object[])values);
        }

        /// <summary>The select expression whose columns type the values; a provider overrides it, nothing here asks for it.</summary>
        protected virtual string GenerateSelectExpression(int columnsCount)
        {
            throw new NotSupportedException();
        }

        /// <summary>Closes the file; it stays in the folder until the folder is cleared.</summary>
        public void Dispose()
        {
            if (file != null)
                file.Dispose();
            file = null;
        }
    }
}
