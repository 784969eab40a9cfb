/*
 * Stores byte buffers in one process-wide dictionary under increasing integer keys, and every add,
 * lookup and removal runs under one shared monitor. Lock enters that monitor when it is
 * constructed and exits it on Dispose, so the using block in each BufferMap method releases it
 * even on an early return.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using galsafen.fw;
using galsafen.fw.comm;
using System.Drawing.Imaging;
using System.Security.Cryptography;

namespace galsafen.db.fr
{
    class ByteArray
    {
        byte[] bytes_;
        unsafe byte* pBytes_;

        public unsafe byte* GetPointer()
        {
            return pBytes_;
        }

        public byte[] GetArray()
        {
            return bytes_;
        }

        public unsafe ByteArray()
        {
            pBytes_ = (byte*)0;
        }

        // keeps bytes_ pinned while native code may write through pBytes_
        GCHandle pin_;

        /// <summary>
        /// Allocates the array for byteCount bytes and returns its pinned address.
        /// </summary>
        public unsafe byte* Create( ulong byteCount )
        {
            if( pin_.IsAllocated )
                pin_.Free();

            bytes_ = new byte[byteCount];
            pin_ = GCHandle.Alloc( bytes_, GCHandleType.Pinned );
            pBytes_ = (byte*)pin_.AddrOfPinnedObject();
            return pBytes_;
        }

        ~ByteArray()
        {
            if( pin_.IsAllocated )
                pin_.Free();
        }
    }

    class Lock : IDisposable
    {
        private Object m_pObject;

        public Lock( Object pObject )
        {
            m_pObject = pObject;
            // The monitor is held from construction until Dispose, and because Monitor is
            // reentrant the same thread may nest these locks.
            System.Threading.Monitor.Enter( m_pObject );
        }

        private void Release()
        {
            System.Threading.Monitor.Exit( m_pObject );
        }

        protected virtual void Dispose( bool disposing )
        {
            if( disposing == true )
            {
                System.Threading.Monitor.Exit( m_pObject );
            }
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

    }

    class BufferMap
    {
        public static Object _thisLock = new Object();
        static int _maxBufKey = 0;
        static Dictionary<int, ByteArray> _buffers = new Dictionary<int, ByteArray>();

        public static int Add()
        {
            using( new Lock( _thisLock ) )
            {
                ByteArray bytes = new ByteArray();

                _buffers[_maxBufKey] = bytes;
                // Keys start at 0 and rise by one, and the post-increment returns the key just
                // stored, so the first call returns 0 and leaves 1 as the next key. Removed keys
                // are never reused.
                return _maxBufKey++;
            }
        }

        public static ByteArray Get( int key )
        {
            using( new Lock( _thisLock ) )
            {
                // An unknown key yields null rather than throwing.
                if( !_buffers.ContainsKey( key ) )
                    return null;

                return _buffers[key];
            }
        }

        public static void Remove( int key )
        {
            using( new Lock( _thisLock ) )
            {
                // Removing a key that is not present does nothing.
                if( !_buffers.ContainsKey( key ) )
                    return;

                _buffers.Remove( key );
            }
        }
    }
}
