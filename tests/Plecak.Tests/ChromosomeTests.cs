/*
 * Checks the Chromosome operators and their ordering. With probability 1, mutation is expected to
 * flip every gene and crossover to swap every gene between the two chromosomes. Sorting is
 * expected to order chromosomes by ascending Fitness.
 */
namespace Plecak.Tests
{
    using System.Collections.Generic;
    using Xunit;

    public class ChromosomeTests
    {
        [Fact]
        public void MutationAndCrossoverWithProbabilityOneChangeEveryGene()
        {
            var first = new Chromosome(3);
            var second = new Chromosome(3);
            first.Table[1] = 1;

            // Gene 1 was set to 1, so flipping all three genes turns [0,1,0] into [1,0,1].
            first.Mutate(1);
            Assert.Equal("[1,0,1]", first.Print());

            // A full swap gives first the all-zero genes of second, and second the mutated genes.
            first.Crossover(second, 1);
            Assert.Equal("[0,0,0]", first.Print());
            Assert.Equal("[1,0,1]", second.Print());
        }

        [Fact]
        public void ChromosomesAreOrderedByFitness()
        {
            var worse = new Chromosome(1) { Fitness = -2 };
            var better = new Chromosome(1) { Fitness = 5 };
            var population = new List<Chromosome> { better, worse, new Chromosome(1) };

            population.Sort();

            Assert.Equal(new[] { -2.0, 0, 5 }, population.ConvertAll(c => c.Fitness));
            Assert.Equal(0, better.CompareTo(new Chromosome(better)));
            // Any chromosome is expected to sort after null.
            Assert.Equal(1, worse.CompareTo(null));
        }
    }
}
