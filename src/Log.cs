/*
 * Static logging entry points that share one debug flag and one lock; Debug and Error take the
 * lock and return without writing anything, and Show and ShowService do nothing.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace PelviRel
{
	public class Log
	{
		public static bool mDebug = false;
		public static object mLock = new Object ();

		public static void Show ()
		{
		}

		public static void ShowService ()
		{
		}

		public static void SetDebug (bool enable)
		{
			mDebug = enable;
		}

		public static void Debug (string data)
		{
			lock (mLock)
			{
			}
		}
		
		public static void Error (string data)
		{
			lock (mLock)
			{
			}
		}		
	}
}
