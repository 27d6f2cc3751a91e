/*
 * Applies and builds patches that turn one hashed file tree into another. Run loads the embedded
 * blobs and the target directory into a temporary hash-addressed store. It checks that every hash
 * of the old and new trees is present, then writes the new tree into the directory. MakePatch
 * chooses which blobs a patch must carry, packs them as length-prefixed records, and has
 * PatcherExeBuilder emit an executable embedding them. The generated executable calls RunPatchUI,
 * which reads those records back through LoadPatchData. AllHashesVisitor walks a tree and sorts
 * its hashes into plain blobs and structural elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;

namespace RpgMakerPatcher
{
    public class Patcher
    {
        /// <summary>
        /// T only selects the assembly whose "PatchData" resource is loaded. The hashes and blobs
        /// are kept in statics because RunPatchUI_Start reads them later from the form.
        /// </summary>
        public static void RunPatchUI<T>(string oldTreeHash, string newTreeHash, string labelContent)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Allowed only once per process; a second call throws.
            if (isInitialized)
                throw new NotImplementedException();
            isInitialized = true;

            patchData = LoadPatchData(typeof(T).Assembly);
            Patcher.oldTreeHash = oldTreeHash;
            Patcher.newTreeHash = newTreeHash;
            Application.Run(new PatchForm(labelContent));
        }
        static bool isInitialized = false;
        static string oldTreeHash;
        static string newTreeHash;
        static List<byte[]> patchData;
        /// <summary>
        /// Patches the current working directory with the data stored by RunPatchUI and reports any
        /// failure in a message box owned by the form.
        /// </summary>
        internal static void RunPatchUI_Start(Form form, Action<int, int> progress)
        {
            string error;
            if (!Run(Directory.GetCurrentDirectory(), oldTreeHash, newTreeHash, patchData, out error, progress))
            {
                MessageBox.Show(form, error, "Error", MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// Patches the current directory without a form, loading the blobs from T's assembly
        /// directly.
        /// </summary>
        public static void RunInCurrentDirectory<T>(string oldTreeHash, string newTreeHash)
        {
            string error;
            var assembly = typeof(T).Assembly;
            if (!Run(Directory.GetCurrentDirectory(), oldTreeHash, newTreeHash, LoadPatchData(assembly), out error, null))
            {
                MessageBox.Show(null, error, "Error", MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// Returns false with error "wrong version" when some hash of either tree is neither in the
        /// supplied blobs nor in the directory. The temporary store is closed on every exit path,
        /// including exceptions.
        /// </summary>
        public static bool Run(
            string directory, string oldTreeHash, string newTreeHash,
            List<byte[]> extraBlobs, out string error,
            Action<int, int> progress)
        {
            if (progress == null)
                progress = (_1, _2) => { };
            var tempDataStore = new HashedDataStore_TempFile();
            try
            {
                foreach (var blob in extraBlobs)
                    tempDataStore.AddBlobToStore(blob);
                tempDataStore.AddDirectory(directory,
                    (num, total) => progress(Math.Min(total, num), total * 2));
                // Both trees must be resolvable from the store, which holds the supplied blobs and
                // the directory's files, before anything is written.
                var oldTree = new HashedDataElement_Tree(tempDataStore, oldTreeHash);
                var newTree = new HashedDataElement_Tree(tempDataStore, newTreeHash);
                var visitor = new AllHashesVisitor();
                oldTree.Visit(visitor);
                newTree.Visit(visitor);
                var totalFiles = visitor.allHashes.Count;
                // The total becomes twice the hash count plus one, so the final call below marks
                // completion only after writing.
                progress(totalFiles, totalFiles * 2 + 1);
                if (visitor.allHashes.Any(x => !tempDataStore.ContainsBlob(x)))
                {
                    error = "wrong version";
                    return false;
                }
                new HashedDataStore_DirectoryWriter(tempDataStore, directory).WriteTree(
                    newTree, (num, total) => progress(total + Math.Min(total, num), total * 2 + 1));
                progress(totalFiles * 2 + 1, totalFiles * 2 + 1);
                error = "";
                return true;
            }
            finally
            {
                tempDataStore.Close();
            }
        }
        /// <summary>
        /// Writes outName.exe, its .config file and a copy of RpgMakerPatcher.dll into
        /// outDirectory.
        /// </summary>
        public static void MakePatch(
            HashedDataStore dataStore, string oldTreeHash, string newTreeHash,
            string patchDescriptionLabel, string outDirectory, string outName)
        {
            var oldTree = AllHashesVisitor.FromTree(dataStore, oldTreeHash);
            var newTree = AllHashesVisitor.FromTree(dataStore, newTreeHash);
            var hashesNeeded = new HashSet<string>();
            // Run resolves every hash of both trees. Structural elements of both trees and any
            // hash new in the new tree are packed. Blobs already in the old tree are left out, as
            // Run expects them from the target directory.
            foreach (var hash in oldTree.allNonBlobs) hashesNeeded.Add(hash);
            foreach (var hash in newTree.allNonBlobs) hashesNeeded.Add(hash);
            foreach (var hash in newTree.allHashes) if (!oldTree.allHashes.Contains(hash)) hashesNeeded.Add(hash);
            var patchData = MakePatchData(dataStore, hashesNeeded);

            if (!Directory.Exists(outDirectory)) Directory.CreateDirectory(outDirectory);
            var outFilename = Path.Combine(outDirectory, string.Format("{0}.exe", outName));

            byte[] configFileData;
            using (var configFile = typeof(Patcher).Assembly.GetManifestResourceStream("RpgMakerPatcher.config.xml"))
                configFileData = configFile.ReadBytes(checked((int)configFile.Length));

            PatcherExeBuilder.MakeExe(outDirectory, outFilename, oldTreeHash, newTreeHash, patchData, patchDescriptionLabel);
            File.WriteAllBytes(outFilename + ".config", configFileData);
            // The generated executable calls into Patcher, so the library is copied beside it.
            File.Copy(Path.Combine(Directory.GetCurrentDirectory(), "RpgMakerPatcher.dll"), Path.Combine(outDirectory, "RpgMakerPatcher.dll"), true);
        }
        /// <summary>
        /// The format is a uint count followed by, for each blob, a uint length and its bytes;
        /// LoadPatchData reads the same layout.
        /// </summary>
        static byte[] MakePatchData(HashedDataStore dataStore, HashSet<string> neededHashes)
        {
            var ms = new MemoryStream();
            ms.WriteBytes(BitConverter.GetBytes((uint)neededHashes.Count));
            foreach (var hash in neededHashes)
            {
                var data = dataStore.GetBlob(hash);
                ms.WriteBytes(BitConverter.GetBytes((uint)data.Length));
                ms.WriteBytes(data);
            }
            return ms.ToArray();
        }
        /// <summary>
        /// Reads the "PatchData" resource fully into memory, then splits it into the
        /// length-prefixed blobs written by MakePatchData.
        /// </summary>
        static List<byte[]> LoadPatchData(Assembly a)
        {
            using (var stream = a.GetManifestResourceStream("PatchData"))
            using (var reader = new BinaryReader(new MemoryStream(stream.ReadBytes(checked((int)stream.Length)))))
            {
                var count = reader.ReadUInt32();
                var list = new List<byte[]>();
                for (int i = 0; i < count; i++)
                {
                    var size = reader.ReadUInt32();
                    list.Add(reader.ReadBytes_That_Works_Correctly(size));
                }
                return list;
            }
        }
    }
    /// <summary>
    /// A shared element that is reached twice is visited twice, but each hash is recorded once
    /// because the collections are sets.
    /// </summary>
    public class AllHashesVisitor : HashedDataElementVisitor
    {
        public static AllHashesVisitor FromTree(HashedDataStore dataStore, string hash)
        {
            return FromTree(dataStore, new HashedDataElement_Tree(dataStore, hash));
        }
        public static AllHashesVisitor FromTree(HashedDataStore dataStore, HashedDataElement_Tree tree)
        {
            var visitor = new AllHashesVisitor();
            tree.Visit(visitor);
            return visitor;
        }

        public void Visit(HashedDataElement_Blob blob)
        {
            allHashes.Add(blob.Hash);
            allBlobs.Add(blob.Hash);
        }
        /// <summary>
        /// An XOR blob, a tree or an RGSS3A element counts as structure; the visitor records its
        /// own hash and then descends into its children.
        /// </summary>
        public void Visit(HashedDataElement_XorBlob blob)
        {
            allHashes.Add(blob.Hash);
            allNonBlobs.Add(blob.Hash);
            blob.Inner.Visit(this);
        }
        public void Visit(HashedDataElement_Tree tree)
        {
            allHashes.Add(tree.Hash);
            allNonBlobs.Add(tree.Hash);
            foreach (var x in tree.contents)
                x.Value.Visit(this);
        }
        public void Visit(HashedDataElement_Rgss3a rgss3a)
        {
            allHashes.Add(rgss3a.Hash);
            allNonBlobs.Add(rgss3a.Hash);
            rgss3a.Inner.Visit(this);
        }
        public readonly HashSet<string> allHashes = new HashSet<string>();
        public readonly HashSet<string> allBlobs = new HashSet<string>();
        public readonly HashSet<string> allNonBlobs = new HashSet<string>();
    }
}
