namespace Plecak
{
    using System.Collections.Generic;
    using System.Text;
    using System;

    /// <summary>
    /// Klasa reprezentujca osobnika/chromosomu danego problemu.
    /// </summary>
    public class Chromosome : IComparable<Chromosome>
    {
        /// <summary>
        /// Wspolny generator liczb losowych.
        /// </summary>
        private static readonly Random rand = new Random();

        /// <summary>
        /// Ocena przystosowania osobnika.
        /// </summary>
        private double fitness;

        /// <summary>
        /// Reprezentacja tablicowa osobnika/chromosomu dla danego problemu.
        /// </summary>
        private readonly IList<int> table = new List<int>();

        /// <summary>
        /// Konstruktor klasy chromosomu.
        /// </summary>
        public Chromosome(int genesNumber)
        {
            // Every gene starts at 0, so a new chromosome is an empty rucksack; only mutation can
            // first set genes to 1.
            for (int i = 0; i < genesNumber; i++)
                table.Add(0);
        }

        /// <summary>
        /// Konstruktor kopijujacy.
        /// </summary>
        /// <param name="chromosome"></param>
        public Chromosome(Chromosome chromosome)
        {
            // Fitness is copied with the genes, so the copy needs no re-evaluation and later
            // changes to the source leave it untouched.
            this.fitness = chromosome.fitness;
            for (int i = 0; i < chromosome.table.Count; i++)
                table.Add(chromosome.table[i]);
        }

        /// <summary>
        /// Metoda realizujaca mutacje z zadanym prawdopodobienstwem.
        /// </summary>
        /// <param name="probability"></param>
        public void Mutate(double probability)
        {
            for (int i = 0; i < table.Count; i++)
            {
                // Each gene flips on its own; since NextDouble is always below 1, a probability of
                // 1 flips every gene.
                if (rand.NextDouble() <= probability)
                    table[i] = table[i] == 0 ? 1 : 0;
            }
        }

        /// <summary>
        /// Metoda umozliwiajaca wymiane genow na zadanej pozycji pomiedzy dwoma osobnikami.
        /// </summary>
        /// <param name="chromosome"></param>
        /// <param name="probability"></param>
        public void Crossover(Chromosome chromosome, double probability)
        {
            // Only the common prefix of both tables is exchanged, and both chromosomes change in
            // place.
            int sizeTable = table.Count > chromosome.table.Count ? chromosome.table.Count : table.Count;

            for (int i = 0; i < sizeTable; i++)
            {
                if (rand.NextDouble() <= probability)
                {
                    int swap = table[i];
                    table[i] = chromosome.table[i];
                    chromosome.table[i] = swap;
                }
            }
        }

        /// <summary>
        /// Metoda zwracajaca postac osobnika jako tekst.
        /// </summary>
        public String Print()
        {
            StringBuilder builder = new StringBuilder();
            // Produces text such as "[1,0,1]", or "[]" when there are no genes.
            builder.Append('[');
            for (int i = 0; i < table.Count; i++)
            {
                builder.Append(table[i].ToString());
                if (i < table.Count - 1) builder.Append(','); ;
            }
            builder.Append(']');
            return builder.ToString();
        }

        /// <summary>
        /// Operator dostepu do oceny przystosowania.
        /// </summary>
        public double Fitness
        {
            set
            {
                if (fitness != value)
                {
                    fitness = value;
                }
            }
            get
            {
                return this.fitness;
            }
        }

        /// <summary>
        /// Operator dostepu do reprezntacji tablicowej chromosoma.
        /// </summary>
        public IList<int> Table
        {
            // Returns the live list, so writes through it change this chromosome.
            get
            {
                return table;
            }
        }

        /// <summary>
        /// Metoda porownujaca dwa chromosnomy na podstawie ich oceny przystosowania.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(Chromosome other)
        {
            // Orders ascending by fitness, with null ranked lowest; callers reverse after sorting
            // to get the best first.
            if (other == null || fitness > other.fitness) return 1;
            else if (fitness == other.fitness) return 0;
            else return -1;
        }
    }
}
