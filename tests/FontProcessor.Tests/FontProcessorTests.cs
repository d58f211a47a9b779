using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Xunit;

/// <summary>Builds 001's example through its host, mgcb, as the README does.</summary>
public class FontProcessorTests
{
    /// <summary>
    /// Builds the example font project with mgcb into a fresh temporary folder, then checks two
    /// things. The built sprite font must hold every character of messages.txt, and the
    /// intermediate .mgcontent record must list that file among its dependencies. Characters walks
    /// an uncompressed XNB sprite font to reach its character list.
    /// </summary>
    static readonly string Example = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../001_FontProcessor/example"));

    /// <summary>The characters of a built, uncompressed sprite font: they follow its texture and glyph lists.</summary>
    static List<char> Characters(string xnb)
    {
        using BinaryReader r = new BinaryReader(File.OpenRead(xnb), Encoding.UTF8);
        Assert.Equal("XNB", Encoding.ASCII.GetString(r.ReadBytes(3)));
        // Skips the platform, format version and flag bytes, then the file size.
        r.ReadBytes(3);
        r.ReadInt32();
        int readers = r.Read7BitEncodedInt();
        for (int i = 0; i < readers; i++)
        {
            r.ReadString();
            r.ReadInt32();
        }
        // Shared-resource count, then the font's type reader index, then the texture's.
        r.Read7BitEncodedInt();
        r.Read7BitEncodedInt();
        r.Read7BitEncodedInt();
        // Surface format, width and height, each an Int32.
        r.ReadBytes(12);
        int levels = r.ReadInt32();
        for (int i = 0; i < levels; i++)
        {
            r.ReadBytes(r.ReadInt32());
        }
        // Glyph bounds and cropping rectangles: each is a type index, a count, and four Int32s per
        // rectangle.
        for (int list = 0; list < 2; list++)
        {
            r.Read7BitEncodedInt();
            r.ReadBytes(r.ReadInt32() * 16);
        }
        r.Read7BitEncodedInt();
        return Enumerable.Range(0, r.ReadInt32()).Select(_ => r.ReadChar()).ToList();
    }

    [Fact]
    public void F1_TheFontHoldsEveryCharacterOfTheMessageFileWhichIsADependency()
    {
        string work = Directory.CreateTempSubdirectory().FullName;
        ProcessStartInfo mgcb = new ProcessStartInfo("dotnet", $"mgcb /@:Font.mgcb /outputDir:{work}/out /intermediateDir:{work}/obj /rebuild")
        {
            WorkingDirectory = Example,
            RedirectStandardOutput = true,
        };
        using (Process process = Process.Start(mgcb))
        {
            string log = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.True(process.ExitCode == 0, log);
        }

        string messages = Path.Combine(Example, "messages.txt");
        List<char> characters = Characters(Path.Combine(work, "out/Hello.xnb"));
        // Trim drops leading and trailing whitespace, so a final newline need not be in the font,
        // but every inner character must be, spaces included.
        Assert.All(File.ReadAllText(messages).Trim(), c => Assert.Contains(c, characters));
        XElement build = XElement.Load(Path.Combine(work, "obj/Hello.mgcontent"));
        Assert.Contains(messages, build.Element("Dependencies").Elements("string").Select(e => e.Value));
    }
}
