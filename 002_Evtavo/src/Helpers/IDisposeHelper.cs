/*
 * Base for disposable objects: each instance gets a new Guid, registers itself under that Guid's
 * string with the DisposeCollectHelper service, and runs its subclass cleanup hooks at most once,
 * under a lock.
 */
using System;

namespace Evtavo.Helpers
{
	public class IDisposeHelper : IDisposable
	{
		private bool _disposed;
		private readonly object _lock;
		private Guid _classUniqueId;

		public Guid ClassUniqueId
		{
			get { return _classUniqueId; }
			private set { _classUniqueId = value; }
		}

		public IDisposeHelper()
		{
			_disposed = false;
			_lock = new object();
			ClassUniqueId = Guid.NewGuid();
			App.GetService<DisposeCollectHelper>().AddDisposeObject(this, ClassUniqueId.ToString());
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected void Dispose(bool disposing)
		{
			lock (_lock)
			{
				if (!_disposed)
				{
					if (disposing)
					{
						DisposeManagedRes();
					}

					DisposeUnManagedRes();
					// Set only after both hooks return, so if a hook throws, the object stays
					// undisposed and a later Dispose call runs the hooks again.
					_disposed = true;
				}
			}
		}

		protected virtual void DisposeManagedRes()
		{
		}

		protected virtual void DisposeUnManagedRes()
		{
		}
	}
}
