// Stand-in for the INF functions of Windows SetupAPI: it opens an INF text file into a handle and
// reads its sections and lines, as the installer's INF readers call them. Its cabinet functions hand
// the work to the cabextract program (Debian's cabextract package).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Installer.Core.Models.InfFileApiModels.Directives;

namespace Installer.Core.WindowsApi.SetupApi
{
    /// <summary>
    /// A position in an open INF file: the section and the index of its line.
    /// </summary>
    public struct InfContext
    {
        public IntPtr InfHandle;
        public string Section;
        public int Line;
    }

    public static class SetupApi
    {
        private static readonly ConcurrentDictionary<IntPtr, Dictionary<string, List<DirectiveBase>>> OpenFiles = new();
        private static long _lastHandle;

        public static IntPtr OpenInfFile(string infFilePath)
        {
            var handle = new IntPtr(Interlocked.Increment(ref _lastHandle));
            OpenFiles[handle] = Parse(File.ReadAllLines(infFilePath));
            return handle;
        }

        public static void CloseInfFile(IntPtr infHandle)
        {
            OpenFiles.TryRemove(infHandle, out _);
        }

        /// <summary>
        /// The number of lines in the section, or -1 when the section does not exist.
        /// </summary>
        public static int GetLineCount(IntPtr infHandle, string sectionName)
        {
            return GetSections(infHandle).TryGetValue(sectionName, out var lines) ? lines.Count : -1;
        }

        public static InfContext FindFirstLine(IntPtr infHandle, string sectionName)
        {
            return new InfContext { InfHandle = infHandle, Section = sectionName, Line = 0 };
        }

        public static bool FindNextLine(ref InfContext infContext, int lineCount)
        {
            if (infContext.Line + 1 >= lineCount)
            {
                return false;
            }

            infContext.Line++;
            return true;
        }

        /// <summary>
        /// The line the context points at, or null past the end of the section. Without a key
        /// field, the key stays null and every field of the line is a value.
        /// </summary>
        public static DirectiveBase GetSectionLine(ref InfContext infContext, bool isKeyField)
        {
            if (!GetSections(infContext.InfHandle).TryGetValue(infContext.Section, out var lines) || infContext.Line >= lines.Count)
            {
                return null;
            }

            var line = lines[infContext.Line];
            return new DirectiveBase
            {
                Key = isKeyField ? line.Key : null,
                Values = new List<string>(line.Values),
                SectionName = line.SectionName
            };
        }

        /// <summary>
        /// An INF file counts as signed when the catalog its [Version] section names stands beside
        /// it.
        /// </summary>
        public static bool VerifyInfFile(string infFilePath)
        {
            // Only checks that the catalog file exists; no signature is verified, unlike Windows
            // SetupVerifyInfFile, which checks the INF's digital signature through its catalog.
            try
            {
                var version = Parse(File.ReadAllLines(infFilePath)).GetValueOrDefault("Version") ?? new List<DirectiveBase>();
                var catalog = version.FirstOrDefault(d => string.Equals(d.Key, "CatalogFile", StringComparison.OrdinalIgnoreCase))?.Values.FirstOrDefault();
                return !string.IsNullOrEmpty(catalog) && File.Exists(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(infFilePath)), catalog));
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// Extracts every file of the cabinet under the target directory, overwriting files there.
        /// </summary>
        public static void ExtractCabinet(string cabinetFile, string targetDirectory)
        {
            RunCabextract("-q", "-d", targetDirectory, cabinetFile);
        }

        /// <summary>
        /// The paths of the files in the cabinet, with '/' between folders.
        /// </summary>
        public static IList<string> GetCabinetFileNames(string cabinetFile)
        {
            // cabextract lists one file a line as "size | date time | name".
            return RunCabextract("-q", "-l", cabinetFile).Split('\n')
                .Select(line => line.Split(" | ", 3))
                .Where(columns => columns.Length == 3 && long.TryParse(columns[0], out _))
                .Select(columns => columns[2].TrimEnd('\r'))
                .ToList();
        }

        private static string RunCabextract(params string[] arguments)
        {
            var startInfo = new ProcessStartInfo("cabextract") { RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (var argument in arguments)
            {
                startInfo.ArgumentList.Add(argument);
            }

            using var process = Process.Start(startInfo);
            var error = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return process.ExitCode == 0 ? output : throw new IOException(error.Result.Trim());
        }

        private static Dictionary<string, List<DirectiveBase>> GetSections(IntPtr infHandle)
        {
            return OpenFiles.TryGetValue(infHandle, out var sections)
                ? sections
                : throw new InvalidOperationException($"The INF handle {infHandle} is not open.");
        }

        private static Dictionary<string, List<DirectiveBase>> Parse(IEnumerable<string> rawLines)
        {
            var sections = new Dictionary<string, List<DirectiveBase>>(StringComparer.OrdinalIgnoreCase);
            List<DirectiveBase> current = null;
            string currentName = null;
            var pending = new StringBuilder();

            foreach (var rawLine in rawLines)
            {
                var text = StripComment(rawLine).TrimEnd();
                if (text.EndsWith('\\'))
                {
                    pending.Append(text, 0, text.Length - 1);
                    continue;
                }

                pending.Append(text);
                var line = pending.ToString().Trim();
                pending.Clear();

                if (line.Length == 0)
                {
                    continue;
                }

                if (line.StartsWith('[') && line.EndsWith(']'))
                {
                    currentName = line[1..^1].Trim();
                    if (!sections.TryGetValue(currentName, out current))
                    {
                        current = new List<DirectiveBase>();
                        sections[currentName] = current;
                    }

                    continue;
                }

                current?.Add(ParseLine(line, currentName));
            }

            Substitute(sections);
            return sections;
        }

        private static DirectiveBase ParseLine(string line, string sectionName)
        {
            int equalsIndex = IndexOutsideQuotes(line, '=');
            var fields = SplitFields(equalsIndex < 0 ? line : line[(equalsIndex + 1)..]);
            return new DirectiveBase
            {
                Key = equalsIndex < 0 ? fields.FirstOrDefault() : Unquote(line[..equalsIndex].Trim()),
                Values = fields,
                SectionName = sectionName
            };
        }

        /// <summary>
        /// Replaces %name% with its [Strings] value in keys and values; %% stands for one %.
        /// </summary>
        private static void Substitute(Dictionary<string, List<DirectiveBase>> sections)
        {
            var strings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var directive in sections.GetValueOrDefault("Strings") ?? new List<DirectiveBase>())
            {
                strings[directive.Key ?? string.Empty] = directive.Values.FirstOrDefault() ?? string.Empty;
            }

            string Replace(string text)
            {
                if (text == null || !text.Contains('%'))
                {
                    return text;
                }

                var parts = text.Split('%');
                var result = new StringBuilder(parts[0]);
                for (int i = 1; i < parts.Length; i += 2)
                {
                    if (i + 1 >= parts.Length)
                    {
                        result.Append('%').Append(parts[i]);
                        break;
                    }

                    result.Append(parts[i].Length == 0 ? "%" : strings.GetValueOrDefault(parts[i], "%" + parts[i] + "%"));
                    result.Append(parts[i + 1]);
                }

                return result.ToString();
            }

            foreach (var (name, directives) in sections)
            {
                if (name.Equals("Strings", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                foreach (var directive in directives)
                {
                    directive.Key = Replace(directive.Key);
                    directive.Values = directive.Values.Select(Replace).ToList();
                }
            }
        }

        private static string StripComment(string line)
        {
            int index = IndexOutsideQuotes(line, ';');
            return index < 0 ? line : line[..index];
        }

        private static int IndexOutsideQuotes(string line, char character)
        {
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"')
                {
                    quoted = !quoted;
                }
                else if (line[i] == character && !quoted)
                {
                    return i;
                }
            }

            return -1;
        }

        private static List<string> SplitFields(string text)
        {
            var fields = new List<string>();
            int index;
            while ((index = IndexOutsideQuotes(text, ',')) >= 0)
            {
                fields.Add(Unquote(text[..index].Trim()));
                text = text[(index + 1)..];
            }

            fields.Add(Unquote(text.Trim()));
            return fields;
        }

        private static string Unquote(string field)
        {
            return field.Length >= 2 && field.StartsWith('"') && field.EndsWith('"')
                ? field[1..^1].Replace("\"\"", "\"")
                : field;
        }
    }
}
