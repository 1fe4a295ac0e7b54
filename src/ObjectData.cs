/*
 * Holds the weight and worth of one item that may go into the rucksack; the input reader creates
 * one per line, and the fitness and reporting code sum these values over the chosen genes.
 */
namespace Plecak
{
    public class ObjectData
    {
        private double weight;

        /// <summary>
        /// The parameterless constructor leaves both weight and worth at zero.
        /// </summary>
        public ObjectData()
        {
        }


        public ObjectData(double weight , double worth)
        {
            this.weight = weight;
            this.worth = worth;
        }
        private double worth;

        public double Weight
        {
            get
            {
                return weight;
            }
            set
            {
                if (weight != value)
                {
                    weight = value;
                }
            }
        }

        public double Worth
        {
            get
            {
                return worth;
            }
            set
            {
                if (worth != value)
                {
                    worth = value;
                }
            }

        }
    }
}
