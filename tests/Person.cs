namespace Polenter.ListViewControllers.Tests
{
    /// <summary>
    /// sample object for the lists; equal by name, so Equals and reference matching differ
    /// </summary>
    public class Person
    {
        public Person(string name, int age)
        {
            Name = name;
            Age = age;
        }

        public string Name { get; }

        public int Age { get; set; }

        public override bool Equals(object obj)
        {
            return obj is Person other && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }
}
