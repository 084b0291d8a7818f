using System;
using CAPS.Modules.Domain;

namespace Example
{
    /// <summary>
    /// A caller's domain object: its fields carry the rules the library applies.
    /// </summary>
    public class Customer : DomainObject
    {
        [DatabaseRules(FieldFriendlyName = "Customer name", TruncateTo = 20, MaxLength = 25)]
        public string Name;

        [DatabaseRules(MaxLength = 5)]
        public string Code;
    }

    public static class Program
    {
        /// <summary>
        /// Usage: dotnet run --project example -- NAME [CODE]
        /// </summary>
        public static void Main(string[] args)
        {
            Customer customer = new Customer();
            customer.Name = args.Length > 0 ? args[0] : null;
            customer.Code = args.Length > 1 ? args[1] : null;

            Console.Write("Too long:\n" + customer.CheckFieldLengths());
            Console.Write("Truncated:\n" + customer.ApplyDatabaseRules());
            Console.WriteLine("Name: " + customer.Name);
            Console.WriteLine("Code: " + customer.Code);
        }
    }
}
