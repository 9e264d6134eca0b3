/*
 * Pins a byte array through a GCHandle, so GetPtr's address stays fixed until Dispose frees the
 * handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Briletro
{

    public struct StructMemory : IDisposable
    {
        GCHandle _handle;
        byte[] _bytes;

        public StructMemory(int size)
        {
            this._bytes = new byte[size];
            this._handle = GCHandle.Alloc(this._bytes, GCHandleType.Pinned);
        }

        public StructMemory(byte[] bytes)
        {
            this._bytes = bytes;
            this._handle = GCHandle.Alloc(this._bytes, GCHandleType.Pinned);
        }

        public byte[] GetBytes()
        {
            return _bytes;
        }

        public IntPtr GetPtr()
        {
            return _handle.AddrOfPinnedObject();
        }

        /// <summary>
        /// Copies of this struct carry the same handle, so free it through one copy only; the
        /// pointer from GetPtr is not valid afterwards.
        /// </summary>
        public void Dispose()
        {
            _handle.Free();
        }
    }
}
