/*
 * Builds one Kid per command-line name, sets Name through the by-name field setter, and prints
 * each record's EID, IsNew flag, name and JSON. It then builds a second Kid from the first
 * record's EID and compares the two with ==. Last, it lists the first record's field names and
 * prints a 4-character and a 6-character code.
 */
using System;
using System.Web.Script.Serialization;
using Kids.Entities;

namespace Kids.Entities.Example
{
    /// <summary>
    /// 示例实体
    /// </summary>
    [Serializable]
    public class Kid : Entity
    {
        public Kid() { }
        public Kid(string eID) : base(eID) { }
        public string Name { get; set; }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            // Returning here when no names are given keeps first non-null; otherwise first.EID
            // below would throw.
            if (args.Length == 0)
            {
                Console.WriteLine("usage: Example NAME [NAME...]");
                return;
            }
            var serializer = new JavaScriptSerializer();
            Kid first = null;
            foreach (var name in args)
            {
                var kid = new Kid();
                kid.SetValueForField("Name", name);
                Console.WriteLine("{0} IsNew={1} Name={2} {3}", kid.EID, kid.IsNew,
                    kid.GetValueOfField("Name"), serializer.Serialize(kid));
                if (first == null)
                    first = kid;
            }
            var loaded = new Kid(first.EID);
            Console.WriteLine("loaded {0} IsNew={1} equals first: {2}", loaded.EID, loaded.IsNew, loaded == first);
            Console.WriteLine("fields: {0}", string.Join(", ", first.GetListFields()));
            Console.WriteLine("codes: {0} {1}", KidID.GeneratorCode4(), KidID.GeneratorCode6());
        }
    }
}
