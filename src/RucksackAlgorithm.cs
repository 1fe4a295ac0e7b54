/*
 * Solves a 0/1 rucksack problem with a genetic algorithm. ReadProperties and ReadInputData must
 * run before Run, because Run reads the fields they fill. Each chromosome holds one bit per item,
 * and its fitness is the total worth of the chosen items, penalized when their weight exceeds the
 * capacity. RunAlgorithm repeats tournament selection, pairwise crossover, mutation and
 * evaluation, keeping a separate copy of the best chromosome seen. It stops after an iteration cap
 * or after too many generations without improvement.
 */
namespace Plecak
{
    using System.Collections.Generic;
    using System;
    using System.IO;
    using System.Globalization;

    public class RucksackAlgorithm
    {
        /// <summary>
        /// Capacity read from the first line of input.txt; CalculateFitness divides by it and Run
        /// prints it.
        /// </summary>
        private double maxRucksackWeight;
        private int populationSize;
        private int maxNumberOfIteration;
        private int maxIterationWithoutChangeTheBest;
        /// <summary>
        /// Number of contestants drawn for each tournament in SelectionPopulation.
        /// </summary>
        private int selectionCount;
        private double mutationProbability;
        private double crosoverProbability;
        /// <summary>
        /// Items in file order; gene i of every chromosome selects item i, so the chromosome length
        /// equals this count.
        /// </summary>
        private readonly List<ObjectData> objectData = new List<ObjectData>();
        /// <summary>
        /// Konstruktor algorytmu.
        /// </summary>
        public RucksackAlgorithm()
        {
        }
        /// <summary>
        /// Metoda uruchamia algorytm zgodnie z wczytanymi ustawieniami
        /// i wypisuje wynik.
        /// </summary>
        public void Run()
        {
            Chromosome tmpbest = RunAlgorithm(
                populationSize,
                maxNumberOfIteration,
                selectionCount,
                mutationProbability,
                crosoverProbability
                );
            // Worth and weight are summed again here because the chromosome stores only its
            // penalized fitness, not these raw totals.
            double worthChromosome = 0;// wartosc plecaka
            double weightChromosome = 0; // waga plecaka
            for (int i = 0; i < objectData.Count; i++)
            {
                if (tmpbest.Table[i] == 1)
                {
                    worthChromosome += objectData[i].Worth;
                    weightChromosome += objectData[i].Weight;
                }
            }
            Console.WriteLine("Maksymalna waga : " + maxRucksackWeight);
            Console.WriteLine("Waga plecaka : " + weightChromosome);
            Console.WriteLine("Wartość plecaka : " + worthChromosome);
        }
        /// <summary>
        /// Metoda inicjalizujca populacje startowa.
        /// </summary>
        /// <param name="populationSize">Rozmiar populacji dla algorytmu</param>
        /// <param name="countOfGenes">Rozmiar osobnika</param>
        /// <returns></returns>
        private List<Chromosome> InitializePopulation(int populationSize, int countOfGenes)
        {
            var population = new List<Chromosome>();
            // Each new chromosome starts with every gene at zero, so the first generation all
            // scores 0 and variation comes only from mutation and then crossover.
            for (int i = 0; i < populationSize; i++)
            {
                population.Add(new Chromosome(countOfGenes));
            }

            return population;
        }
        /// <summary>
        /// Metoda dokonujaca ewaluacji wszystkich osobnikow w populacji.
        /// </summary>
        /// <param name="population">Oceniana populacja</param>
        private void EvaluatePopulation(List<Chromosome> population)
        {
            foreach (var chromosome in population)
            {
                chromosome.Fitness = CalculateFitness(chromosome);
            }

            // Sort uses Chromosome.CompareTo, which orders by ascending fitness; Reverse then puts
            // the fittest at index 0, which RunAlgorithm reads as the generation's best.
            population.Sort();
            population.Reverse();
        }
        /// <summary>
        /// Metoda obliczajaca ocene przystosowania osobnika.
        /// </summary>
        private double CalculateFitness(Chromosome chromosome)
        {
            double worthChromosome = 0;
            double weightChromosome = 0;

            for (int i = 0; i < objectData.Count; i++)
            {
                if (chromosome.Table[i] == 1)
                {
                    worthChromosome += objectData[i].Worth;
                    weightChromosome += objectData[i].Weight;
                }
            }
            if (weightChromosome > maxRucksackWeight)
            {
                // Overweight selections lose worth in proportion to the overload. For example,
                // worth 10, weight 15 and capacity 10 give 10 - 10*1.5 = -5. For positive worth,
                // any excess makes the result negative, so it ranks below every within-limit
                // selection.
                return worthChromosome - worthChromosome*(weightChromosome/maxRucksackWeight);
            }
            else
            {
                return worthChromosome;
            }
        }
        /// <summary>
        /// Uruchomienie algorytmu.
        /// </summary>
        /// <param name="populationSize"></param>
        /// <param name="maxNumberOfIteration"></param>
        /// <param name="selectionCount"></param>
        /// <param name="mutationProbability"></param>
        /// <param name="crosoverProbability"></param>
        /// <returns></returns>
        private Chromosome RunAlgorithm(int populationSize, int maxNumberOfIteration, int selectionCount, double mutationProbability, double crosoverProbability)
        {
            int countOfGenes = objectData.Count;
            var currentIt = 0;
            var isFinished = false;

            Chromosome best = null;
            var population = InitializePopulation(populationSize, countOfGenes);
            EvaluatePopulation(population);
            // A copy is kept so that later in-place crossover and mutation cannot change the
            // recorded best.
            best = new Chromosome(population[0]);
            int iterationWithoutChange = 0;
            do
            {
                var selection = SelectionPopulation(population, selectionCount);
                // Pairs are taken as 0-1, 2-3 and so on; with an odd count the last chromosome is
                // left unpaired. Crossover swaps genes in both members in place.
                for (int i = 0; i < selection.Count - 1; i += 2)
                {
                    selection[i].Crossover(selection[i + 1], crosoverProbability);
                }
                foreach (var chromosome in selection)
                {
                    chromosome.Mutate(mutationProbability);
                }

                EvaluatePopulation(selection);
                // The new generation replaces the old one completely, with no elite carried over,
                // which is why best is tracked separately.
                population = selection;
                var bestSelection = selection[0];

                // Only a strictly higher fitness counts as an improvement; a tie still adds to the
                // stagnation counter.
                if (bestSelection.Fitness > best.Fitness)
                {
                    Console.WriteLine("-------------------------------------------------");
                    Console.WriteLine("Iteracja - " + ( currentIt + 1));
                    Console.WriteLine("Przed   - ");
                    Console.WriteLine(best.Print());
                    Console.WriteLine("Po    - ");
                    Console.WriteLine(bestSelection.Print());
                    best = new Chromosome(bestSelection);
                    iterationWithoutChange = 0;
                }
                else
                {
                    iterationWithoutChange++;
                }
                // currentIt counts completed generations. For example, with a cap of 2,
                // generations at currentIt 0 and 1 increment it, and the third generation stops
                // the loop, so cap+1 generations run and the printed count is the cap.
                if (currentIt >= maxNumberOfIteration)
                {
                    isFinished = true;
                }
                else
                {
                    currentIt++;
                    // Stagnation is checked only while the cap has not been reached. With a limit
                    // of 0, the loop stops after the first generation that fails to improve.
                    if (iterationWithoutChange > maxIterationWithoutChangeTheBest)
                    {
                        isFinished = true;
                    }
                }
            } while (!isFinished);
            Console.WriteLine("Liczba iteracji " + currentIt);
            return best;
        }

        private List<Chromosome>SelectionPopulation(List<Chromosome> population , int selectionCount)
        {
            var random = new Random();
            List<Chromosome> newPopulation = new List<Chromosome>();
            // One tournament per slot keeps the population size unchanged.
            for (int i = 0; i < population.Count; i++)
            {
                List<Chromosome>selection = new List<Chromosome>();
                for(int j = 0 ; j < selectionCount ; j++)
                {
                   // Contestants are drawn with replacement, so the same chromosome may appear
                   // several times in one tournament.
                   selection.Add(population[random.Next(population.Count)]);
                }
                selection.Sort();
                // After the ascending sort, the last contestant is the fittest. It is copied so
                // that one chromosome winning several tournaments yields independent objects,
                // which crossover and mutation can then change separately.
                newPopulation.Add(new Chromosome(selection[selection.Count -1])); // najlepszy
            }
            return newPopulation;
        }

        public void ReadProperties()
        {
            try
            {
                // The settings file is read line by line in this fixed order: population size,
                // iteration cap, stagnation limit, tournament size, mutation probability,
                // crossover probability.
                StreamReader sr = new StreamReader("properties.txt");
                this.populationSize = int.Parse(sr.ReadLine());
                this.maxNumberOfIteration = int.Parse(sr.ReadLine());
                this.maxIterationWithoutChangeTheBest = int.Parse(sr.ReadLine());
                this.selectionCount = int.Parse(sr.ReadLine());
                // The invariant culture makes the decimal separator a dot regardless of the system
                // locale.
                this.mutationProbability = double.Parse(sr.ReadLine(), CultureInfo.InvariantCulture);
                this.crosoverProbability = double.Parse(sr.ReadLine(), CultureInfo.InvariantCulture);
                sr.Dispose();
            }
            catch (Exception ex)
            {
                // A missing file or an unparsable line ends the program with exit code 1 after
                // printing the stack trace.
                Console.WriteLine("Wystąpił błąd wczytywana ustawień algorytmu z pliku properties.txt");
                Console.WriteLine(ex.StackTrace);
                Environment.Exit(1);
            }
        }

        public void ReadInputData()
        {
            try
            {
                // The first line is the capacity; each later line holds an item's weight and worth
                // separated by a single space.
                StreamReader sr = new StreamReader("input.txt");
                this.maxRucksackWeight = double.Parse(sr.ReadLine(), CultureInfo.InvariantCulture);
                // Clearing first means a repeated call replaces the items instead of appending to
                // them.
                this.objectData.Clear();
                string line;
                ObjectData od;
                while ((line = sr.ReadLine()) != null)
                {
                    string[] parts = line.Split(' ');
                    od = new ObjectData(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
                    this.objectData.Add(od);
                }
                sr.Close();
            }
            catch (Exception ex)
            {
                // Any read or parse failure, including a line with fewer than two parts, ends the
                // program with exit code 1.
                Console.WriteLine("Wystąpił błąd wczytywana danych wejściowych aplikacji input.txt");
                Console.WriteLine(ex.StackTrace);
                Environment.Exit(1);
            }
        }
    }
}
