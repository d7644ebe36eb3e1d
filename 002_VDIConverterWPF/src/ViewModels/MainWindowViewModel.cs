using System;
using System.IO;
using System.Text;

namespace VDIConverter_WPF.ViewModels
{
    /// <summary>
    /// View model of the main window: converts a raw disk image to a VirtualBox VDI 1.1 dynamic image.
    /// </summary>
    public class MainWindowViewModel
    {
        #region Constants
        /// <summary>
        /// Size of one image block: 1 MiB.
        /// </summary>
        private const int BlockSize = 1024 * 1024;

        /// <summary>
        /// Sector size; the block map and the data start on sector boundaries.
        /// </summary>
        private const int SectorSize = 512;

        /// <summary>
        /// Block map entry of a block that is not stored (reads as zeros).
        /// </summary>
        private const uint FreeBlock = 0xFFFFFFFF;

        /// <summary>
        /// The block map starts on the first sector after the pre-header and header.
        /// </summary>
        private const int BlocksOffset = SectorSize;
        #endregion

        #region Public Methods
        /// <summary>
        /// Writes the raw image as a dynamic VDI file of the same name in the folder and returns its path;
        /// all-zero blocks are left unallocated.
        /// </summary>
        public string Convert(string imagePath, string vdiFolder)
        {
            if (string.IsNullOrEmpty(imagePath))
            {
                throw new ArgumentException("No image file was chosen. Please browse for the image file first.");
            }
            if (!File.Exists(imagePath))
            {
                throw new FileNotFoundException("The image file does not exist: " + imagePath, imagePath);
            }
            if (string.IsNullOrEmpty(vdiFolder))
            {
                throw new ArgumentException("No VDI folder was chosen. Please browse for the VDI folder first.");
            }

            string vdiPath = Path.Combine(vdiFolder, Path.GetFileNameWithoutExtension(imagePath) + ".vdi");
            using (FileStream image = new FileStream(imagePath, FileMode.Open, FileAccess.Read))
            using (FileStream vdi = new FileStream(vdiPath, FileMode.Create, FileAccess.Write))
            {
                long diskSize = image.Length;
                int blockCount = (int)((diskSize + BlockSize - 1) / BlockSize);
                int dataOffset = AlignToSector(BlocksOffset + blockCount * 4);
                uint[] blockMap = new uint[blockCount];
                uint allocated = 0;
                byte[] block = new byte[BlockSize];

                // Data blocks are written in order from the data offset; the header and block map
                // follow once the allocated count is known.
                vdi.Position = dataOffset;
                for (int i = 0; i < blockCount; i++)
                {
                    // The last block of an image whose size is not a whole number of blocks is
                    // padded with zeros.
                    Array.Clear(block, 0, BlockSize);
                    int read = 0;
                    int count;
                    while (read < BlockSize && (count = image.Read(block, read, BlockSize - read)) > 0)
                    {
                        read += count;
                    }

                    if (IsZero(block))
                    {
                        blockMap[i] = FreeBlock;
                    }
                    else
                    {
                        blockMap[i] = allocated++;
                        vdi.Write(block, 0, BlockSize);
                    }
                }

                vdi.Position = 0;
                BinaryWriter writer = new BinaryWriter(vdi);
                WriteHeader(writer, diskSize, blockCount, allocated, dataOffset);
                vdi.Position = BlocksOffset;
                foreach (uint entry in blockMap)
                {
                    writer.Write(entry);
                }
                writer.Flush();
            }
            return vdiPath;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Writes the pre-header and the version 1.1 header (little-endian).
        /// </summary>
        private static void WriteHeader(BinaryWriter writer, long diskSize, int blockCount, uint allocated, int dataOffset)
        {
            // Pre-header: file info text padded to 64 bytes, signature, version 1.1.
            byte[] fileInfo = new byte[64];
            Encoding.ASCII.GetBytes("<<< Oracle VM VirtualBox Disk Image >>>\n").CopyTo(fileInfo, 0);
            writer.Write(fileInfo);
            writer.Write(0xBEDA107FU);
            writer.Write(0x00010001U);

            // Header 1.1.
            writer.Write(400U);                    // cbHeader
            writer.Write(1U);                      // image type: dynamic
            writer.Write(0U);                      // flags
            writer.Write(new byte[256]);           // comment
            writer.Write((uint)BlocksOffset);      // offBlocks
            writer.Write((uint)dataOffset);        // offData
            WriteGeometry(writer);                 // legacy geometry
            writer.Write(0U);                      // unused, was the translation
            writer.Write((ulong)diskSize);         // cbDisk
            writer.Write((uint)BlockSize);         // cbBlock
            writer.Write(0U);                      // cbBlockExtra
            writer.Write((uint)blockCount);        // cBlocks
            writer.Write(allocated);               // cBlocksAllocated
            writer.Write(Guid.NewGuid().ToByteArray()); // creation UUID
            writer.Write(Guid.NewGuid().ToByteArray()); // modification UUID
            writer.Write(new byte[16]);            // link UUID
            writer.Write(new byte[16]);            // parent modification UUID
            WriteGeometry(writer);                 // LCHS geometry
        }

        /// <summary>
        /// Writes a geometry left for the reader to compute: no cylinders, heads or sectors, 512-byte sectors.
        /// </summary>
        private static void WriteGeometry(BinaryWriter writer)
        {
            writer.Write(0U);
            writer.Write(0U);
            writer.Write(0U);
            writer.Write((uint)SectorSize);
        }

        /// <summary>
        /// True when every byte of the block is zero.
        /// </summary>
        private static bool IsZero(byte[] block)
        {
            for (int i = 0; i < block.Length; i++)
            {
                if (block[i] != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Rounds the offset up to the next sector boundary.
        /// </summary>
        private static int AlignToSector(int offset)
        {
            return (offset + SectorSize - 1) / SectorSize * SectorSize;
        }
        #endregion
    }
}
