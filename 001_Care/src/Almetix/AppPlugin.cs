/*
 * Exposes the native appplugin library to C# as static methods: a parameter-table reader and a
 * bone-body physics stepper. Each public method forwards its arguments unchanged to a private
 * P/Invoke declaration of the same name. The table calls share one handle, which prmTblSetup
 * returns from a byte buffer and prmTblRelease takes back. Map and key lookups take that handle,
 * while value readers such as prmTblType, prmTblNumber and prmTblStr take an object pointer
 * instead. render issues a native render event through Unity's GL plugin-event path, but only once
 * a function pointer has been cached.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

namespace Almetix {
    public static class AppPlugin {
        /// <summary>
        /// Keeps the extern declarations private, so callers reach them only through the public
        /// wrappers below.
        /// </summary>
        private class Functions {
            /// <summary>
            /// Every entry point is resolved by this library name on its first call. A missing
            /// library or export therefore shows up then, as DllNotFoundException or
            /// EntryPointNotFoundException.
            /// </summary>
            const string DLL_NAME = "appplugin";

            //! prm table
            [DllImport(DLL_NAME, EntryPoint = "prmTblSetup")]
            public static extern IntPtr prmTblSetup(IntPtr bytes, int length);

            [DllImport(DLL_NAME, EntryPoint = "prmTblRelease")]
            public static extern void prmTblRelease(IntPtr handle);

            [DllImport(DLL_NAME, EntryPoint = "prmTblTable")]
            public static extern IntPtr prmTblTable(IntPtr handle, uint key);

            /// <summary>
            /// Takes a buffer owned by the caller and its size, and prmTblKeysBufferSize is the
            /// size query on the same handle.
            /// </summary>
            [DllImport(DLL_NAME, EntryPoint = "prmTblKeys")]
            public static extern bool prmTblKeys(IntPtr handle, IntPtr buffer, int bufferSize);

            [DllImport(DLL_NAME, EntryPoint = "prmTblKeysBufferSize")]
            public static extern int prmTblKeysBufferSize(IntPtr handle);

            [DllImport(DLL_NAME, EntryPoint = "prmTblMap")]
            public static extern IntPtr prmTblMap(IntPtr handle, IntPtr map, uint key);

            [DllImport(DLL_NAME, EntryPoint = "prmTblMapSize")]
            public static extern int prmTblMapSize(IntPtr handle, IntPtr map);

            [DllImport(DLL_NAME, EntryPoint = "prmTblIsMapKeyExist")]
            public static extern bool prmTblIsMapKeyExist(IntPtr handle, IntPtr map, uint key);
            
            /// <summary>
            /// Map iteration uses these calls on one handle and map. Begin returns an iterator
            /// pointer, inc takes one and returns the next, and end receives the iterator at the
            /// close. Key and value are read in between through prmTblGetMapIteratorKeyValue.
            /// </summary>
            [DllImport(DLL_NAME, EntryPoint = "prmTblBeginMapIterator")]
            public static extern IntPtr prmTblBeginMapIterator(IntPtr handle, IntPtr map);
            
            [DllImport(DLL_NAME, EntryPoint = "prmTblEndMapIterator")]
            public static extern void prmTblEndMapIterator(IntPtr handle, IntPtr map, IntPtr it);

            [DllImport(DLL_NAME, EntryPoint = "prmTblIncMapIterator")]
            public static extern IntPtr prmTblIncMapIterator(IntPtr handle, IntPtr map, IntPtr it);

            /// <summary>
            /// The struct is passed by reference, so the native side writes the key and value
            /// pointers straight into the caller's PrmTblKeyValue.
            /// </summary>
            [DllImport(DLL_NAME, EntryPoint = "prmTblGetMapIteratorKeyValue")]
            public static extern bool prmTblGetMapIteratorKeyValue(IntPtr handle, IntPtr map, IntPtr it, ref PrmTblKeyValue keyValue);
            
            /// <summary>
            /// bool results use the default P/Invoke marshalling of a 4-byte native BOOL.
            /// </summary>
            [DllImport(DLL_NAME, EntryPoint = "prmTblIsStr")]
            public static extern bool prmTblIsStr(IntPtr obj);

            [DllImport(DLL_NAME, EntryPoint = "prmTblArray")]
            public static extern IntPtr prmTblArray(IntPtr obj, int index);

            [DllImport(DLL_NAME, EntryPoint = "prmTblArraySize")]
            public static extern int prmTblArraySize(IntPtr obj);

            [DllImport(DLL_NAME, EntryPoint = "prmTblBoolean")]
            public static extern bool prmTblBoolean(IntPtr obj);

            [DllImport(DLL_NAME, EntryPoint = "prmTblNumber")]
            public static extern double prmTblNumber(IntPtr obj);

            [DllImport(DLL_NAME, EntryPoint = "prmTblStr")]
            public static extern string prmTblStr(IntPtr obj);

            [DllImport(DLL_NAME, EntryPoint = "prmTblType")]
            public static extern int prmTblType(IntPtr obj);

			// phys
			[DllImport(DLL_NAME, EntryPoint = "physBoneBodySetup")] 
			public static extern void physBoneBodySetup(IntPtr body);
			[DllImport(DLL_NAME, EntryPoint = "physBoneBodyInit")] 
			public static extern void physBoneBodyInit(IntPtr body);
			[DllImport(DLL_NAME, EntryPoint = "physBoneBodyUpdate")] 
			public static extern void physBoneBodyUpdate(IntPtr body, float dt, float k, float gX, float gY, float gZ);
			/// <summary>
			/// Batch form of physBoneBodyUpdate: it takes one pointer and a count, with the same
			/// step arguments for every body, so many bodies cross into native code in a single
			/// call.
			/// </summary>
			[DllImport(DLL_NAME, EntryPoint = "physBoneBodiesUpdate")] 
			public static extern void physBoneBodiesUpdate(IntPtr bodies, int bodiesNum, float dt, float k, float gX, float gY, float gZ);
        }

        public const int CORRECT_PLUGIN_VERSION = 12;

        /// <summary>
        /// Cached native render-event function pointer. While it is IntPtr.Zero, render does
        /// nothing.
        /// </summary>
        static IntPtr gfxGetRenderEventFunctionCache_g = default(IntPtr);

        public static void render(int evnetId) {
            if(IntPtr.Zero == gfxGetRenderEventFunctionCache_g) {
				return;
			}
			// GL.IssuePluginEvent queues the native callback on Unity's render thread with evnetId
			// as its argument. GL.InvalidateState then makes Unity drop its cached GPU state,
			// since native code may have changed it.
			GL.IssuePluginEvent(gfxGetRenderEventFunctionCache_g, evnetId);
			GL.InvalidateState();
        }

        /// <summary>
        /// Returns the handle that the table, key and map calls take as their first argument.
        /// </summary>
        public static IntPtr prmTblSetup(IntPtr bytes, int length) {
            return Functions.prmTblSetup(bytes, length);
        }
        public static void prmTblRelease(IntPtr handle) {
            Functions.prmTblRelease(handle);
        }
        public static IntPtr prmTblTable(IntPtr handle, uint key) {
            return Functions.prmTblTable(handle, key);
        }
        public static bool prmTblKeys(IntPtr handle, IntPtr buffer, int bufferSize) {
            return Functions.prmTblKeys(handle, buffer, bufferSize);
        }
        public static int prmTblKeysBufferSize(IntPtr handle) {
            return Functions.prmTblKeysBufferSize(handle);
        }
        public static IntPtr prmTblMap(IntPtr handle, IntPtr map, uint key) {
            return Functions.prmTblMap(handle, map, key);
        }
        public static int prmTblMapSize(IntPtr handle, IntPtr map) {
            return Functions.prmTblMapSize(handle, map);
        }
        public static bool prmTblIsMapKeyExist(IntPtr handle, IntPtr map, uint key) {
            return Functions.prmTblIsMapKeyExist(handle, map, key);
        }
        public static IntPtr prmTblBeginMapIterator(IntPtr handle, IntPtr map) {
            return Functions.prmTblBeginMapIterator(handle, map);
        }
        public static void prmTblEndMapIterator(IntPtr handle, IntPtr map, IntPtr it) {
            Functions.prmTblEndMapIterator(handle, map, it);
        }
        public static IntPtr prmTblIncMapIterator(IntPtr handle, IntPtr map, IntPtr it) {
            return Functions.prmTblIncMapIterator(handle, map, it);
        }
        public static bool prmTblGetMapIteratorKeyValue(IntPtr handle, IntPtr map, IntPtr it, ref PrmTblKeyValue keyValue) {
            return Functions.prmTblGetMapIteratorKeyValue(handle, map, it, ref keyValue);
        }
        public static bool prmTblIsStr(IntPtr obj) {
            return Functions.prmTblIsStr(obj);
        }
        public static IntPtr prmTblArray(IntPtr obj, int index) {
            return Functions.prmTblArray(obj, index);
        }
        public static int prmTblArraySize(IntPtr obj) {
            return Functions.prmTblArraySize(obj);
        }
        public static bool prmTblBoolean(IntPtr obj) {
            return Functions.prmTblBoolean(obj);
        }
        public static double prmTblNumber(IntPtr obj) {
            return Functions.prmTblNumber(obj);
        }
        public static string prmTblStr(IntPtr obj) {
            return Functions.prmTblStr(obj);
        }
        public static int prmTblType(IntPtr obj) {
            return Functions.prmTblType(obj);
        }

        /// <summary>
        /// C# structs default to sequential layout, so the two pointers are marshalled in
        /// declaration order, key then value.
        /// </summary>
        public struct PrmTblKeyValue {
            public IntPtr key;
            public IntPtr value;
        }

		// phys
		public static void physBoneBodySetup(IntPtr body) {
			Functions.physBoneBodySetup(body);
		}
		public static void physBoneBodyInit(IntPtr body) {
			Functions.physBoneBodyInit(body);
		}
		/// <summary>
		/// Thin forwarders: no argument checks happen here, so whatever pointer is given goes
		/// straight to native code.
		/// </summary>
		public static void physBoneBodyUpdate(IntPtr body, float dt, float k, float gX, float gY, float gZ) {
			Functions.physBoneBodyUpdate(body, dt, k, gX, gY, gZ);
		}
		public static void physBoneBodiesUpdate(IntPtr bodies, int bodiesNum, float dt, float k, float gX, float gY, float gZ) {
			Functions.physBoneBodiesUpdate(bodies, bodiesNum, dt, k, gX, gY, gZ);
		}
	}
}
