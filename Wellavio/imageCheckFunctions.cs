/*
 * Disposable class whose dispose pattern releases nothing, since it holds no fields.
 */
using System;
using System.Drawing.Imaging;

namespace Wellavio
{
	public class imageCheckFunctions : IDisposable
	{
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}
}
