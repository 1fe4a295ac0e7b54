/*
 * Entry point: loads settings, then item data, then runs the search.
 */
namespace Plecak
{
    class Program
    {
        static void Main(string[] args)
        {
            RucksackAlgorithm gr = new RucksackAlgorithm();
            gr.ReadProperties();
            gr.ReadInputData();
            gr.Run();
        }
    }
}
