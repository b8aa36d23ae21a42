/*
 * Tests run one at a time, since they change shared static settings; NewBase creates a uniquely
 * named temp folder, clears the credentials and requires SqlBase.Init to succeed.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelviRel.Tests
{
	// Points the program at a new, empty stand-in database folder.
	public static class TestSetup
	{
		public static string NewBase()
		{
			string folder = Path.Combine(Path.GetTempPath(), "pelvirel-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			Settings.mBaseSource = folder;
			Settings.mBaseUser = "";
			Settings.mBasePassword = "";
			Assert.True(SqlBase.Init());
			return folder;
		}
	}
}
