using System;
using System.IO;
using Xunit;

public class GetFileTests
{
	// Папка, играющая роль файлового сервиса, и её адрес file://
	string folder = Directory.CreateTempSubdirectory().FullName;
	string Url => new Uri(folder).AbsoluteUri;

	[Fact]
	public void GetFileCopiesFilesIntoTemporaryFiles()
	{
		byte[] small = { 1, 2, 3 }, large = new byte[200000];
		new Random(1).NextBytes(large);
		File.WriteAllBytes(Path.Combine(folder, "small.bin"), small);
		File.WriteAllBytes(Path.Combine(folder, "large.bin"), large);
		Assert.Equal(small, File.ReadAllBytes(UplMgr.UplMgr.GetFile(Url, "small.bin")));
		Assert.Equal(large, File.ReadAllBytes(UplMgr.UplMgr.GetFile(Url, "large.bin")));
	}

	[Fact]
	public void GetFileReportsErrors()
	{
		Assert.Equal("Error: Файл на сервере не найден", UplMgr.UplMgr.GetFile(Url, "missing.bin"));
		// An empty service address must also give an error string, not an exception; only its
		// prefix is checked.
		Assert.StartsWith("Error: ", UplMgr.UplMgr.GetFile("", "missing.bin"));
	}
}
