/*
 * Reads and writes RGSSAD version 3 archives. The header and entry table are XOR-masked with one
 * fixed key derived from a stored seed. Each file's data is masked with a rolling key that
 * advances every four bytes. The constructor parses the entry table into Contents but loads file
 * data only on demand, through closures over the source stream. WriteArchive builds the header
 * twice, first to learn its size and then with real offsets, and writes each file's data masked
 * with its own key. Because XOR undoes itself, the same routines both encode and decode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace RpgMakerPatcher
{
    public class Archive
    {
        /// <summary>
        /// Seed read unmasked right after the 8-byte magic; the table key is 3 + 9 times this
        /// value.
        /// </summary>
        public uint HeaderXorBase;
        /// <summary>
        /// The three values that follow the terminating zero offset, kept so WriteArchive can emit
        /// them unchanged.
        /// </summary>
        public uint[] HeaderExtra3;
        /// <summary>
        /// Keyed by the lowercased filename, so lookups ignore case while File.Filename keeps the
        /// stored spelling.
        /// </summary>
        public Dictionary<string, File> Contents;
        public struct File
        {
            public string Filename;
            public int Size;
            /// <summary>
            /// Starting value of the rolling key used to mask this file's data.
            /// </summary>
            public uint XorBase;
            /// <summary>
            /// Returns the bytes exactly as stored, still masked; pass them with XorBase to
            /// ProcessFileData to recover the content.
            /// </summary>
            public Func<byte[]> GetFileData;
        }
        /// <summary>
        /// Parses the whole entry table before returning, but no file data is read yet, so the
        /// stream must stay open and seekable for as long as any GetFileData is used.
        /// </summary>
        public Archive(System.IO.Stream stream)
        {
            Contents = new Dictionary<string, File>();
            var reader = new BinaryReader(stream);

            // header
            var header = reader.ReadBytes_That_Works_Correctly(8);
            if (header[0] != 'R' || header[1] != 'G' ||
                header[2] != 'S' || header[3] != 'S' ||
                header[4] != 'A' || header[5] != 'D' ||
                header[6] != 0 || header[7] != 3)
                throw new NotImplementedException("unsupported RpgMaker data-file version");
            // generate key
            // crazy format requires crazy calculation
            HeaderXorBase = reader.ReadUInt32();
            // For example, a seed of 1 gives a table key of 12, so the first byte of every masked
            // field is XORed with 0x0C and the other three bytes with 0.
            var baseXor = 3 + 9 * HeaderXorBase;
            while (true)
            {
                // xor base for header stays fixed for all data members
                var fileOffset = BitConverter.ToUInt32(RunXor(reader.ReadBytes_That_Works_Correctly(4), baseXor), 0);
                var dataLength = BitConverter.ToUInt32(RunXor(reader.ReadBytes_That_Works_Correctly(4), baseXor), 0);
                var xorBase = BitConverter.ToUInt32(RunXor(reader.ReadBytes_That_Works_Correctly(4), baseXor), 0);
                var filePathLength = BitConverter.ToUInt32(RunXor(reader.ReadBytes_That_Works_Correctly(4), baseXor), 0);
                // A zero offset ends the table, and the three fields read with it are not a file
                // entry.
                if (fileOffset == 0)
                {
                    HeaderExtra3 = new uint[] { dataLength, xorBase, filePathLength };
                    break;
                }
                // The name is masked with the same fixed key, restarting at its first byte, so a
                // name longer than four bytes repeats the key's four bytes.
                var filenameBytes = RunXor(reader.ReadBytes_That_Works_Correctly(filePathLength), baseXor);
                Func<byte[]> getFileData = () =>
                {
                    // The current position is saved and restored so that reading one file does not
                    // disturb other reads of the shared stream.
                    var curPos = stream.Position;
                    stream.Position = fileOffset;
                    var data = stream.ReadBytes((int)dataLength);
                    stream.Position = curPos;
                    return data;
                };
                var filename = Encoding.UTF8.GetString(filenameBytes);
                // Names that are rooted, contain '/' or ':', or start with a slash are rejected,
                // so an entry name cannot address a location outside the folder it is extracted
                // to.
                if (Path.IsPathRooted(filename)) throw new NotImplementedException("invalid filename");
                if (filename.IndexOf('/') != -1) throw new NotImplementedException("invalid filename");
                if (filename.IndexOf(':') != -1) throw new NotImplementedException("invalid filename");
                if (filename.StartsWith("\\") || filename.StartsWith("/")) throw new NotImplementedException("invalid filename");
                // Dictionary.Add throws if two entries differ only in case, since both map to the
                // same lowercase key.
                Contents.Add(
                    filename.ToLowerInvariant(),
                    new File
                        {
                            Filename = filename,
                            Size = (int)dataLength,
                            XorBase = xorBase,
                            GetFileData = getFileData
                        });
            }
        }
        public struct WriteArchive_File
        {
            public string Filename;
            /// <summary>
            /// Seed of the rolling key that masks this file's data when it is written.
            /// </summary>
            public uint Key;
            public DataSource FileData;
        }
        public static void WriteArchive(
            Stream outStream,
            uint headerXorBase, uint[] headerExtra3,
            List<WriteArchive_File> files)
        {
            WriteArchive(outStream, headerXorBase, headerExtra3, files, () => { });
        }
        /// <summary>
        /// Each offset depends on the header length, and the header contains the offsets. Every
        /// offset field is a fixed 4 bytes, so a first header built with zero offsets has the final
        /// length. For example, a 100-byte header followed by files of 10 and 20 bytes gives
        /// offsets 100 and 110.
        /// </summary>
        public static void WriteArchive(
            Stream outStream,
            uint headerXorBase, uint[] headerExtra3,
            List<WriteArchive_File> files,
            Action fileWrittenCallback)
        {
            // blah, we need to know how big this header will be,
            // in order to write it correctly, but that means that
            // we need to write it twice
            var offsets = files.ToDictionary(x => x.Filename, x => 0u);
            var headerData = MakeHeader(headerXorBase, headerExtra3, files, offsets);
            var length = (uint)headerData.Length;
            foreach (var file in files)
            {
                offsets[file.Filename] = length;
                length += (uint)file.FileData.Length;
            }
            // recompute header with correct offsets...
            
            headerData = MakeHeader(headerXorBase, headerExtra3, files, offsets);
            var headerBytes = headerData.ToArray();
            outStream.Write(headerBytes, 0, headerBytes.Length);
            foreach (var file in files)
            {
                var fileData = file.FileData.GetData();
                // Masks the array returned by GetData in place before it is written.
                RunXor_Extended(fileData, file.Key);
                outStream.Write(fileData, 0, fileData.Length);
                // Called once per file after its data is written, so callers can report progress.
                fileWrittenCallback();
            }
        }
        /// <summary>
        /// The layout mirrors the constructor: magic, unmasked seed, then per file the offset,
        /// length, key, name length and name, then a zero offset and the three extra values, all
        /// masked with the fixed table key.
        /// </summary>
        private static MemoryStream MakeHeader(uint archiveKey, uint[] archiveExtra, List<WriteArchive_File> files, Dictionary<string, uint> startOffsets)
        {
            var memoryStream = new MemoryStream();
            var stream = new BinaryWriter(memoryStream);
            // header
            stream.Write(Encoding.UTF8.GetBytes("RGSSAD"), 0, 6);
            stream.Write((byte)0);
            stream.Write((byte)3);
            stream.Write(ToBytes(archiveKey));
            var xorKey = archiveKey * 9 + 3;
            // write the file entries after the header
            foreach (var file in files)
            {
                stream.Write(
                    RunXor(ToBytes(startOffsets[file.Filename]), xorKey));
                stream.Write(
                    RunXor(ToBytes((uint)file.FileData.Length), xorKey));
                stream.Write(
                    RunXor(ToBytes(file.Key), xorKey));
                // The name is masked before its length is taken; masking does not change the
                // length.
                var filenameData = RunXor(Encoding.UTF8.GetBytes(file.Filename), xorKey);
                stream.Write(
                    RunXor(ToBytes((uint)filenameData.Length), xorKey));
                stream.Write(
                    filenameData);
            }
            // terminating FileOffset is 0
            stream.Write(
                RunXor(ToBytes(0), xorKey));
            // write the "Extra" bytes
            stream.Write(RunXor(ToBytes(archiveExtra[0]), xorKey));
            stream.Write(RunXor(ToBytes(archiveExtra[1]), xorKey));
            stream.Write(RunXor(ToBytes(archiveExtra[2]), xorKey));
            stream.Flush();
            return memoryStream;
        }
        static byte[] ToBytes(uint v)
        {
            return BitConverter.GetBytes(v);
        }
        /// <summary>
        /// Advances the rolling key. For example, 12 becomes 87, and then 612; overflow wraps
        /// because of unchecked.
        /// </summary>
        static void UpdateXor(ref uint xor)
        {
            xor = unchecked(xor * 7 + 3);
        }
        /// <summary>
        /// XORs the bytes in place with the key's four little-endian bytes, repeating them every
        /// four bytes, and returns the same array.
        /// </summary>
        static byte[] RunXor(byte[] bytes, uint xor)
        {
            for (uint i = 0; i < bytes.Length; )
            {
                bytes[i] ^= (byte)xor; i += 1;
                if (i >= bytes.Length) break;
                bytes[i] ^= (byte)(xor >> 8); i += 1;
                if (i >= bytes.Length) break;
                bytes[i] ^= (byte)(xor >> 16); i += 1;
                if (i >= bytes.Length) break;
                bytes[i] ^= (byte)(xor >> 24); i += 1;
                if (i >= bytes.Length) break;
            }
            return bytes;
        }
        /// <summary>
        /// Same as RunXor, except that after each full group of four bytes the key is advanced with
        /// UpdateXor. A trailing group of fewer than four bytes uses the current key.
        /// </summary>
        static byte[] RunXor_Extended(byte[] bytes, uint xor)
        {
            for (uint i = 0; i < bytes.Length; )
            {
                bytes[i] ^= (byte)(xor);
                i += 1;
                if (i >= bytes.Length) break;
                bytes[i] ^= (byte)(xor >> 8);
                i += 1;
                if (i >= bytes.Length) break;
                bytes[i] ^= (byte)(xor >> 16);
                i += 1;
                if (i >= bytes.Length) break;
                bytes[i] ^= (byte)(xor >> 24);
                i += 1;
                if (i >= bytes.Length) break;
                UpdateXor(ref xor);
            }
            return bytes;
        }
        /// <summary>
        /// Masks or unmasks file data in place; applying it twice with the same key restores the
        /// original bytes.
        /// </summary>
        public static void ProcessFileData(byte[] bytes, uint xor)
        {
            RunXor_Extended(bytes, xor);
        }
    }
}
