/*
 * Emits a standalone executable whose Program.Main passes the two tree hashes and the label to
 * Patcher.RunPatchUI<Program>. Because T is the generated type, the library loads the "PatchData"
 * resource from this new assembly, where the packed blobs are stored. The assembly is saved to
 * outDirectory under the output file name.
 */
using System;
using System.Reflection;
using System.IO;
using System.Reflection.Emit;

namespace RpgMakerPatcher
{
    static class PatcherExeBuilder
    {
        public static void MakeExe(
            string outDirectory, string outFilename,
            string oldTreeHash, string newTreeHash,
            byte[] patchData, string patchDescriptionLabel)
        {
            var domain = AppDomain.CurrentDomain;
            var assemblyName = new AssemblyName(Path.GetFileNameWithoutExtension(outFilename));
            var assemBuilder = domain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Save, outDirectory);
            var moduleBuilder = assemBuilder.DefineDynamicModule(
                Path.GetFileNameWithoutExtension(outFilename),
                Path.GetFileName(outFilename));

            var typeBuilder = moduleBuilder.DefineType("Program", TypeAttributes.Public);

            var mainMethod = typeBuilder.DefineMethod(
                "Main",
                MethodAttributes.Public | MethodAttributes.Static,
                typeof(void),
                new Type[] { });

            var generator = mainMethod.GetILGenerator();
            // The name must match the "PatchData" resource read by LoadPatchData.
            moduleBuilder.DefineManifestResource("PatchData", new MemoryStream(patchData), ResourceAttributes.Public);

            generator.Emit(OpCodes.Ldstr, oldTreeHash);
            generator.Emit(OpCodes.Ldstr, newTreeHash);
            generator.Emit(OpCodes.Ldstr, patchDescriptionLabel);
            // Closing RunPatchUI over the type being built makes typeof(T).Assembly the generated
            // executable at run time.
            var method = typeof(Patcher).GetMethod("RunPatchUI").MakeGenericMethod(typeBuilder);
            generator.Emit(OpCodes.Call, method);
            generator.Emit(OpCodes.Ret);
            // CreateType must complete the type before it is set as the entry point and the
            // assembly is saved.
            typeBuilder.CreateType();
            assemBuilder.SetEntryPoint(mainMethod);
            assemBuilder.Save(Path.GetFileName(outFilename));
        }
    }
}
