/*
 * Wraps a block of unmanaged memory and releases it once on Dispose, choosing how by whether a
 * structure type was recorded. Each constructor sets the pointer and the type together. A null
 * type marks a raw block from AllocHGlobal, which is freed with FreeHGlobal; any other type makes
 * Dispose run DestroyStructure with that layout before the block is freed.
 */
using System;
using System.Runtime.InteropServices;
using Tutor.Foundation.NativeApi;

namespace Tutor.Foundation.Util
{
    /// <summary>
    /// 非托管内存的Dispose管理类，初始化时使用IntPtr类型，用于释放使用IntPtr进行存取的非托管内存 如：Struct To IntPtr 与 IntPtr To Struct
    /// </summary>
    public class IntPtrGuard : IDisposable
    {
        #region Field & Property

        /// <summary>
        /// 指向非托管内存块的指针
        /// </summary>
        private IntPtr _ptr;

        /// <summary>
        /// 指向非托管内存块的指针
        /// </summary>
        public IntPtr Ptr
        {
            get { return _ptr; }
            private set { _ptr = value; }
        }

        /// <summary>
        /// The structure layout used at release; null skips DestroyStructure and only frees the
        /// block.
        /// </summary>
        private Type _type;

        /// <summary>
        /// Indicate if object is disposed
        /// </summary>
        private bool _disposed;

        #endregion

        #region Method

        /// <summary>
        /// 使用指定内存指针进行初始化,释放时会调用DestroyStructure，将非托管内存指针强制转换成引用类型，逐个调用所有成员变量的Dispose（如果实现了IDispose）方法进行资源释放
        /// </summary>
        /// <param name="ptr">非托管内存区的地址</param>
        /// <param name="type">非托管内存区所对应的结构类型</param>
        public IntPtrGuard(IntPtr ptr, Type type)
        {
            Ptr = ptr;
            _type = type;
        }

        /// <summary>
        /// 将一个托管的引用类型对象复制成一个非托管的内存块，然后使用非托管内存的指针进行初始化，释放时会调用DestroyStructure
        /// </summary>
        /// <param name="obj">引用类型</param>
        public IntPtrGuard(object obj)
        {
            Ptr = InteropHelper.AllocObject(obj, false);
            // The runtime type of obj is recorded, not a declared type, so release uses the layout
            // of the object actually passed; obj must not be null, since GetType is called on it.
            _type = obj.GetType();
        }

        /// <summary>
        /// 使用指定长度、为该实例分配非托管内存，释放时会调用FreeHGlobal。
        /// </summary>
        /// <param name="length">需要分配的内存长度</param>
        public IntPtrGuard(int length)
        {
            Ptr = Marshal.AllocHGlobal(length);
            _type = null;
        }

        ~IntPtrGuard()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Once Dispose has run, the finalizer has nothing left to do, so the object is taken
            // off the finalization queue.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Setting the flag before releasing makes any later Dispose call skip this block,
                // so the memory is never released twice.
                _disposed = true;

                var ptr = Ptr;
                // Ptr is cleared before the release, so code still holding the guard reads
                // IntPtr.Zero rather than an address that has been freed.
                Ptr = IntPtr.Zero;
                //说明是按长度分配的内存，直接释放
                if (_type == null)
                {
                    Marshal.FreeHGlobal(ptr);
                }
                else
                {
                    //强转类型（逐个调所有引用对象Dispose方法）
                    Marshal.DestroyStructure(ptr, _type);
                    Marshal.FreeHGlobal(ptr);
                    _type = null;
                }
            }
        }

        #endregion
    }
}
