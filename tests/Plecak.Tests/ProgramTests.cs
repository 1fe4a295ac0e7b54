/*
 * Runs the built Plecak program end to end as a separate dotnet process, each time in a fresh
 * temporary directory holding the given properties.txt and input.txt. Each test then checks the
 * exit code and the printed weight, value or error message of the best rucksack.
 */
namespace Plecak.Tests
{
    using System.Diagnostics;
    using System.IO;
    using Xunit;

    public class ProgramTests
    {
        private const string Properties = "20\n200\n100\n3\n0.3\n0.5\n";

        /// <summary>
        /// Uruchamia Plecak.dll tak jak uzytkownik, w katalogu z podanymi plikami (null - brak pliku).
        /// </summary>
        private static (int ExitCode, string Output) Run(string properties, string input)
        {
            // A unique directory per run keeps runs from sharing files, because the program reads
            // both files from its working directory.
            string dir = Directory.CreateTempSubdirectory("plecak").FullName;
            if (properties != null) File.WriteAllText(Path.Combine(dir, "properties.txt"), properties);
            if (input != null) File.WriteAllText(Path.Combine(dir, "input.txt"), input);
            // Starts "dotnet" on the path of the assembly that defines Chromosome, so the program
            // runs as a user would start it.
            var start = new ProcessStartInfo("dotnet", typeof(Chromosome).Assembly.Location)
            {
                WorkingDirectory = dir,
                RedirectStandardOutput = true
            };
            using (var process = Process.Start(start))
            {
                // Standard output is read to the end before waiting, so the child cannot block on
                // a full output pipe.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Directory.Delete(dir, true);
                return (process.ExitCode, output);
            }
        }

        [Fact]
        public void FindsTheBestRucksack()
        {
            // Najlepszy plecak (waga 10): przedmioty "4 40" i "3 50", waga 7, wartosc 90.
            var (exitCode, output) = Run(Properties, "10\n5 10\n4 40\n6 30\n3 50\n");

            Assert.Equal(0, exitCode);
            Assert.Contains("Waga plecaka : 7\n", output);
            Assert.Contains("Wartość plecaka : 90\n", output);

            // Wszystkie 10 przedmiotow: populacja musi przechodzic z pokolenia na pokolenie.
            (exitCode, output) = Run(Properties, "10\n1 10\n1 20\n1 30\n1 40\n1 50\n1 60\n1 70\n1 80\n1 90\n1 100\n");
            // All ten items weigh 1 and fit the capacity of 10, so the best value is 10+20+...+100
            // = 550.
            Assert.Contains("Wartość plecaka : 550\n", output);

            // Kazdy zwyciezca turnieju jest osobna kopia, wiec mutacja zmienia go raz.
            for (int i = 0; i < 10; i++)
            {
                (exitCode, output) = Run("2\n0\n0\n1\n1\n0\n", "10\n5 10\n");
                Assert.Contains("Waga plecaka : 5\n", output);
            }
        }

        [Fact]
        public void KeepsTheBestWhenTheNextGenerationIsWorse()
        {
            // Jedyny osobnik mutuje w przedmiot ciezszy niz plecak; najlepszy pozostaje pusty.
            var (exitCode, output) = Run("1\n0\n0\n1\n1\n0\n", "1\n5 10\n");

            Assert.Equal(0, exitCode);
            Assert.Contains("Waga plecaka : 0\n", output);
        }

        [Fact]
        public void MissingOrMalformedFileEndsWithError()
        {
            // With no properties.txt, the program must report the settings error and exit with
            // code 1.
            var (exitCode, output) = Run(null, "10\n5 10\n");
            Assert.Equal(1, exitCode);
            Assert.Contains("Wystąpił błąd wczytywana ustawień algorytmu z pliku properties.txt", output);

            (exitCode, output) = Run(Properties, "10\n5 10\n4\n");
            Assert.Equal(1, exitCode);
            Assert.Contains("Wystąpił błąd wczytywana danych wejściowych aplikacji input.txt", output);
        }
    }
}
