/*
 * Converts a three-block raw image to a VDI file and reads header fields at fixed offsets. It then
 * rebuilds the image from the block map and data area and compares it byte for byte. A missing
 * image must throw FileNotFoundException.
 */
using System;
using System.IO;
using System.Linq;
using VDIConverter_WPF.ViewModels;
using Xunit;

public class VdiConverterTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "VdiConverterTests_" + Guid.NewGuid().ToString("N"));

    public VdiConverterTests()
    {
        Directory.CreateDirectory(folder);
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    [Fact]
    public void Convert_WritesDynamicVdiThatGivesTheImageBack()
    {
        const int mib = 1024 * 1024;
        // Block 0 holds data, block 1 is all zero, block 2 has one non-zero byte at its end.
        byte[] image = new byte[3 * mib];
        for (int i = 0; i < mib; i++)
        {
            // Values run from 1 to 251, so block 0 holds no zero byte.
            image[i] = (byte)(i % 251 + 1);
        }
        // Block 2 is almost all zero, but this one byte means it must still be stored.
        image[3 * mib - 1] = 7;
        string imagePath = Path.Combine(folder, "disk.img");
        File.WriteAllBytes(imagePath, image);

        string vdiPath = new MainWindowViewModel().Convert(imagePath, folder);

        Assert.Equal(Path.Combine(folder, "disk.vdi"), vdiPath);
        byte[] vdi = File.ReadAllBytes(vdiPath);
        Func<int, uint> u32 = offset => BitConverter.ToUInt32(vdi, offset);
        Assert.Equal(0xBEDA107FU, u32(64));
        Assert.Equal(0x00010001U, u32(68));
        Assert.Equal(400U, u32(72));
        Assert.Equal(1U, u32(76));
        uint offBlocks = u32(340);
        uint offData = u32(344);
        ulong diskSize = BitConverter.ToUInt64(vdi, 368);
        uint blockSize = u32(376);
        Assert.Equal(0U, offBlocks % 512);
        Assert.Equal(0U, offData % 512);
        Assert.Equal(3U, u32(384));
        Assert.Equal(2U, u32(388));
        // Block 1's map entry holds 0xFFFFFFFF, the value the rebuild loop treats as not stored.
        Assert.Equal(0xFFFFFFFFU, u32((int)offBlocks + 4));
        // Only blocks 0 and 2 are written after offData.
        Assert.Equal(offData + 2 * blockSize, (uint)vdi.Length);
        Assert.NotEqual(Guid.Empty, new Guid(vdi.Skip(392).Take(16).ToArray()));
        Assert.NotEqual(Guid.Empty, new Guid(vdi.Skip(408).Take(16).ToArray()));
        Assert.True(vdi.Skip(424).Take(32).All(b => b == 0));

        byte[] rebuilt = new byte[diskSize];
        for (int block = 0; block < (int)u32(384); block++)
        {
            uint entry = u32((int)offBlocks + 4 * block);
            if (entry != 0xFFFFFFFFU)
            {
                // A stored entry gives a block index into the data area. Blocks that are not
                // stored stay zero in rebuilt, matching block 1 of the image.
                Array.Copy(vdi, offData + entry * blockSize, rebuilt, block * blockSize, blockSize);
            }
        }
        Assert.Equal(image, rebuilt);
    }

    [Fact]
    public void Convert_MissingImage_Throws()
    {
        Assert.Throws<FileNotFoundException>(() => new MainWindowViewModel().Convert(Path.Combine(folder, "none.img"), folder));
    }
}
