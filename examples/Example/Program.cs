/*
 * Command-line entry that either asks CustumAuthority for licence authorities and prints the
 * resulting static fields, or loads a JSON file and prints the value found at a path. The mode is
 * chosen by the first argument together with the exact argument count, and anything else prints
 * usage and exits with 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ElreTor;

namespace Example
{
    public class Program
    {
        public static int Main(string[] args)
        {
            // The length check comes first so that args[0] is never read on an empty argument
            // array.
            if (4 == args.Length && "authority" == args[0])
            {
                CustumAuthority.LicenseServerDir = args[1];
                CustumAuthority.GetData(args[2], args[3]);

                Console.WriteLine("Authority: [" + string.Join(", ", CustumAuthority.Authority) + "]");
                Console.WriteLine("Authority_Export: " + CustumAuthority.Authority_Export);
                Console.WriteLine("Authority_Sbs: " + CustumAuthority.Authority_Sbs);
                Console.WriteLine("Authority_EquipmentFloor: " + CustumAuthority.Authority_EquipmentFloor);

                return 0;
            }

            if (3 == args.Length && "json" == args[0])
            {
                JsonData data = JsonReader.CreateDictionary(File.ReadAllText(args[1]));
                string text = null;
                double number = 0.0;
                List<object> list = null;

                // Reads are tried as string, then double, then list, and the first that succeeds
                // decides how the value is printed.
                if (data.GetFullPathValue(args[2], ref text))
                {
                    Console.WriteLine(text);
                }
                else if (data.GetFullPathValue(args[2], ref number))
                {
                    Console.WriteLine(number);
                }
                else if (data.GetFullPathValue(args[2], ref list))
                {
                    Console.WriteLine(string.Join(",", list));
                }
                else
                {
                    Console.WriteLine("not found: " + args[2]);
                }

                return 0;
            }

            Console.WriteLine("usage: authority <serverDir> <redistCode> <activCode> | json <file> <path>");

            return 1;
        }
    }
}
