using System;
using System.Collections.Generic;
using System.IO;
using Game;

/// <summary>
/// DataPack SOURCE_FOLDER OUTPUT_FILE [KEY]
/// Writes every file of SOURCE_FOLDER (by name, sorted) into one data file in the layout DataFileReader reads:
///   Int64 header length, UInt32 file count, byte key,
///   per file: UInt32 name length, name bytes (XOR key), Int64 first byte, Int64 last byte,
///   then the contents (XOR key).
/// </summary>
public static class DataPack
{
    public static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: DataPack SOURCE_FOLDER OUTPUT_FILE [KEY]");
            return 1;
        }
        byte key = args.Length > 2 ? byte.Parse(args[2]) : (byte)0x5A;

        string[] paths = Directory.GetFiles(args[0]);
        Array.Sort(paths, StringComparer.Ordinal);

        DataFile data = new DataFile();
        data.Key = key;
        long headerLength = 8 + 4 + 1;
        foreach (string path in paths)
        {
            SubFile file = new SubFile();
            file.Name = Path.GetFileName(path);
            file.Content = File.ReadAllBytes(path);
            file.SetNameBytes(key);
            data.FileList.Add(file);
            headerLength += 4 + file.NameBytesCount + 8 + 8;
        }
        data.FileCount = (uint)data.FileList.Count;
        data.OffsetBytes = headerLength;

        long offset = headerLength;
        foreach (SubFile file in data.FileList)
        {
            offset = file.SetOffset(offset);
            file.SetContent(key);
        }

        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(args[1])));
        using (BinaryWriter writer = new BinaryWriter(File.Create(args[1])))
        {
            writer.Write(data.OffsetBytes);
            writer.Write(data.FileCount);
            writer.Write(data.Key);
            foreach (SubFile file in data.FileList)
            {
                writer.Write(file.NameBytesCount);
                writer.Write(file.NameBytes);
                writer.Write(file.FileStartBytes);
                writer.Write(file.FileEndBytes);
            }
            foreach (SubFile file in data.FileList)
            {
                writer.Write(file.Content);
            }
        }
        Console.WriteLine("DataPack: " + data.FileCount + " files -> " + args[1]);
        return 0;
    }
}
