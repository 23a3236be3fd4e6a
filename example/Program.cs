// Does the host CAD program's part: puts objects into the model, loads the plug-ins through MEF
// and asks each for its values.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using Tekla.Structures.CustomPropertyPlugin;
using Tekla.Structures.Model;

namespace Example
{
    /// <summary>
    /// Builds model objects from the command-line arguments and inserts each one. It then loads
    /// every ICustomPropertyPlugin exported by the CUSTOM.*.dll files beside the executable. For
    /// identifiers 1 up to the argument count, it prints each plug-in's integer, double and string
    /// values. Before any of that, it copies the bundled rebar database into the environment folder
    /// when no file is there yet, so plug-ins that read it have data. Output is one tab-separated
    /// line per identifier and plug-in, with plug-ins sorted by their CustomProperty metadata.
    /// </summary>
    class Program
    {
        // Each argument is one object: "plate DZ1 DZ1 ...", "part PROFILE [ASSEMBLY_POS]" or
        // "rebar SIZE FATHER_ID".
        static void Main(string[] args)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string database = "C:\\TeklaStructures\\21.1\\Environments\\Ixsatix\\profil\\rebar_database.inp";
            // An existing database file is left untouched; the copy next to the executable is used
            // only when the file is missing.
            if (!File.Exists(database)) File.Copy(Path.Combine(folder, "rebar_database.inp"), database);

            Model model = new Model();
            foreach (string arg in args)
            {
                // Repeated spaces are dropped, so "plate  10 10" still gives exactly three words.
                string[] words = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                ModelObject modelObject;
                if (words[0] == "plate")
                {
                    ContourPlate plate = new ContourPlate();
                    // Every word after "plate" becomes one contour point whose only set value is
                    // the chamfer DZ1, e.g. "plate 10 15 10" gives three points with DZ1 10, 15
                    // and 10.
                    foreach (string dz1 in words.Skip(1))
                    {
                        ContourPoint point = new ContourPoint();
                        point.Chamfer.DZ1 = double.Parse(dz1);
                        plate.Contour.ContourPoints.Add(point);
                    }
                    modelObject = plate;
                }
                else if (words[0] == "part")
                {
                    Part part = new Part();
                    part.Profile.ProfileString = words[1];
                    // The assembly position is set only when a third word follows the profile.
                    if (words.Length > 2) part.GetAssembly().SetUserProperty("ASSEMBLY_POS", words[2]);
                    modelObject = part;
                }
                else
                {
                    // Any first word other than plate or part is taken as a rebar; its third word
                    // is parsed as the identifier of the father object, which is selected from the
                    // model.
                    RebarGroup rebar = new RebarGroup();
                    rebar.Size = words[1];
                    rebar.Father = model.SelectModelObject(new Tekla.Structures.Identifier(int.Parse(words[2])));
                    modelObject = rebar;
                }
                modelObject.Insert();
            }

            // Only DLLs matching CUSTOM.*.dll in the executable folder are scanned.
            var container = new CompositionContainer(new DirectoryCatalog(folder, "CUSTOM.*.dll"));
            // Ordinal ordering by CustomProperty name keeps the output order independent of
            // culture and of the order in which the catalog finds the DLLs.
            var plugins = container.GetExports<ICustomPropertyPlugin, IDictionary<string, object>>()
                .OrderBy(e => (string)e.Metadata["CustomProperty"], StringComparer.Ordinal).ToList();
            // Each identifier from 1 to the argument count is asked of every plug-in in turn.
            for (int id = 1; id <= args.Length; id++)
            {
                foreach (var plugin in plugins)
                {
                    string values;
                    // If a plug-in throws for one identifier, its exception message is printed in
                    // place of the three values, and the loop goes on with the next plug-in.
                    try
                    {
                        values = plugin.Value.GetIntegerProperty(id) + "\t" + plugin.Value.GetDoubleProperty(id)
                            + "\t" + plugin.Value.GetStringProperty(id);
                    }
                    catch (Exception e)
                    {
                        values = e.Message;
                    }
                    Console.WriteLine(id + "\t" + plugin.Metadata["CustomProperty"] + "\t" + values);
                }
            }
        }
    }
}
