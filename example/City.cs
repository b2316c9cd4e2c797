/*
 * Immutable city record with name, country and population, shown in both example lists; ToString
 * joins them as "Lisbon, Portugal (545000)", and MainForm uses that text in its title bar.
 */
namespace Polenter.ListViewControllers.Example
{
    /// <summary>
    /// the example's own object shown in the lists
    /// </summary>
    public class City
    {
        public City(string name, string country, int population)
        {
            Name = name;
            Country = country;
            Population = population;
        }

        public string Name { get; }

        public string Country { get; }

        public int Population { get; }

        public override string ToString()
        {
            return Name + ", " + Country + " (" + Population + ")";
        }
    }
}
