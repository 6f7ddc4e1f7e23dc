/*
 * Supports a marshalling context: each node owns one unmanaged allocation, and marshal_context
 * keeps nodes in _clean_up_list and disposes them together. A node frees its memory on Dispose, or
 * from its finalizer if Dispose never ran.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
	internal class context_node_base
	{
		public context_node_base()
		{
		}

		public static bool _Needs_Context = true;
	}

	// Releases a native character buffer through the native runtime
	internal class native_buffer_node : context_node_base, IDisposable
	{
		private unsafe sbyte* _ptr;

		~native_buffer_node()
		{
			Dispose(false);
		}

		private unsafe void Release()
		{
			Module1.aci(_ptr);
			// KeepAlive keeps the object reachable until the native call returns, so its finalizer
			// can't run during the release.
			GC.KeepAlive(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			Release();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}

	// Copies a managed string to unmanaged memory and frees it on dispose
	internal class hglobal_string_node : context_node_base, IDisposable
	{
		private IntPtr _ip;

		/// <summary>
		/// The caller receives, through _to_object, a pointer to a NUL-terminated UTF-16 copy of
		/// the string; it stays valid until this node is released.
		/// </summary>
		public unsafe hglobal_string_node(char** _to_object, string _from_object)
		{
			_ip = Marshal.StringToHGlobalUni(_from_object);
			*_to_object = (char*)_ip.ToPointer();
			GC.KeepAlive(this);
		}

		~hglobal_string_node()
		{
			Dispose(false);
		}

		private void Release()
		{
			// A null source string gives IntPtr.Zero, which is skipped here.
			if (_ip != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(_ip);
			}
			GC.KeepAlive(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			Release();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}

	internal class marshal_context : IDisposable
	{
		internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

		public marshal_context()
		{
		}

		private void CleanUp()
		{
			IDisposable _disp_obj;

			LinkedList<object>.Enumerator _enumerator = _clean_up_list.GetEnumerator();

			// Entries are disposed in insertion order, and entries that aren't IDisposable are
			// skipped.
			if (_enumerator.MoveNext())
			{
				do
				{
					_disp_obj = _enumerator.Current as IDisposable;

					if (_disp_obj != null)
					{
						_disp_obj.Dispose();
					}
				}
				while (_enumerator.MoveNext());
			}
			GC.KeepAlive(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Only an explicit Dispose cleans up, because each node has its own finalizer.
			if (disposing)
			{
				CleanUp();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
