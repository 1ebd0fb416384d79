/*
 * Exposes a native polygon routine to managed code. The static constructor loads the native
 * library from the assembly's own folder. DecomposeAndCorrectWindings copies the input points into
 * an array, calls the native entry point, and splits the single flat array of returned points into
 * one linked list per polygon using the returned counts.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace _fenlaVik
{
    /// <summary>
    /// Managed interface for the ConverterTools native library.
    /// </summary>
    public static class ConverterToolsWrapper
    {
        private const string dll = "ConverterTools.dll";

        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string dllToLoad);

        /// <summary>
        /// Loading the file by full path first lets the later DllImport by name bind to the module
        /// already in the process. If loading fails, the error surfaces as a
        /// TypeInitializationException on first use, and the type stays unusable afterwards.
        /// </summary>
        static ConverterToolsWrapper()
        {
            // Load non-managed library this wrapper is based on
            string lib = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), dll);
            if (LoadLibrary(lib) == IntPtr.Zero)
            {
                throw new DllNotFoundException("Dll not found (" + lib + ")");
            }
        }

        /// <summary>
        /// PreserveSig = false turns a failing HRESULT from the native call into a managed
        /// exception. Each SizeParamIndex names the count parameter that sizes its array; for the
        /// out arrays, that is the count the native side writes back.
        /// </summary>
        [DllImport(dll, EntryPoint = "DecomposeAndCorrectWindings", CallingConvention = CallingConvention.StdCall, ExactSpelling = true,
            CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void DecomposeAndCorrectWindings(UInt32 originalComplexPolygonPointCount,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] DoublePoint[] originalComplexPolygonPoints,
            out UInt32 decomposedSimplePolygonCount,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] out UInt32[] decomposedSimplePolygonPointCounts,
            out UInt32 decomposedSimplePolygonsPointCount,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] out DoublePoint[] decomposedSimplePolygonsPoints);

        public static LinkedList<DoublePoint>[] DecomposeAndCorrectWindings(LinkedList<DoublePoint> inputComplexPolygonPoints)
        {
            // A null list and an empty list both raise ArgumentException.
            if ((inputComplexPolygonPoints?.Count ?? 0) < 1)
            {
                throw new ArgumentException(nameof(inputComplexPolygonPoints));
            }

            DoublePoint[] originalComplexPolygonPoints = inputComplexPolygonPoints.ToArray();
            UInt32 decomposedSimplePolygonCount;
            UInt32[] decomposedSimplePolygonPointCounts;
            UInt32 decomposedSimplePolygonsPointCount;
            DoublePoint[] decomposedSimplePolygonsPoints;
            DecomposeAndCorrectWindings((UInt32)originalComplexPolygonPoints.Length, originalComplexPolygonPoints, out decomposedSimplePolygonCount, out decomposedSimplePolygonPointCounts, out decomposedSimplePolygonsPointCount, out decomposedSimplePolygonsPoints);

            // When no polygons come back the method returns null rather than an empty array, so
            // callers must check for null.
            if (decomposedSimplePolygonCount == 0U)
            {
                return null;
            }
            if (decomposedSimplePolygonCount < 0U)
            {
                throw new ArithmeticException(nameof(DecomposeAndCorrectWindings));
            }

            LinkedList<DoublePoint>[] decomposedSimplePolygons = new LinkedList<DoublePoint>[decomposedSimplePolygonCount];
            UInt32 idx = 0U;
            // idx walks the flat point array across all polygons: with counts {3, 4}, points 0 to
            // 2 go to the first list and points 3 to 6 go to the second.
            for (UInt32 i = 0U; i < decomposedSimplePolygonCount; i++)
            {
                UInt32 numberOfDecomposedSimplePolygonPoints = decomposedSimplePolygonPointCounts[i];
                decomposedSimplePolygons[i] = new LinkedList<DoublePoint>();
                for (UInt32 j = 0U; j < numberOfDecomposedSimplePolygonPoints; j++)
                {
                    decomposedSimplePolygons[i].AddLast(decomposedSimplePolygonsPoints[idx]);
                    idx++;
                }
            }

            return decomposedSimplePolygons;
        }
    }
}
