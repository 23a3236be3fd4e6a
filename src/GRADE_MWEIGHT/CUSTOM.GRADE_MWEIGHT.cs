/*
 * Reports a weight value for a rebar group by looking its size up in a rebar database text file.
 * Other objects and sizes that are not found give 0. Each getter call reads the file again, line
 * by line, and turns each line into space-separated columns. The first line that has at least
 * eight columns and whose third column equals the group's size supplies the value from the eighth
 * column.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using Tekla.Structures.CustomPropertyPlugin;
using Tekla.Structures.Model;
using System.IO;
using System.Text.RegularExpressions;

namespace CUSTOM.GRADE_MWEIGHT
{
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.GRADE_MWEIGHT")]
    // For more info on custom properties in Tekla Structures, please refer to
    // https://developer.tekla.com/tedocs/pages/ui/documentation/custom-properties-using-c-plug-ins-tutorial
    public class GradeWeight : ICustomPropertyPlugin
    {
        public int GetIntegerProperty(int objectId)
        {
            // Convert.ToInt16 rounds the weight to the nearest whole number, so a value such as
            // 0.888 reports 1.
            return Convert.ToInt16(GetWeight(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            return GetWeight(objectId).ToString();
        }

        public double GetDoubleProperty(int objectId)
        {
            return GetWeight(objectId);
        }

        private double GetWeight(int objectId)
        {
            ModelObject mObject = model.SelectModelObject(new Tekla.Structures.Identifier(objectId));

            RebarGroup group = mObject as RebarGroup;
            if (group == null) return 0.0;


            var infolines = File.ReadLines("C:\\TeklaStructures\\21.1\\Environments\\Ixsatix\\profil\\rebar_database.inp");
            foreach (var infoline in infolines)
            {
                // Collapsing every whitespace run to one space keeps tab- or space-aligned columns
                // at the same indices, but a leading space still produces an empty first column.
                var line = Regex.Replace(infoline, @"\s+", " ");
                var columns = line.Split();

                // For example, if a line's third column is "12" and the group's Size is "12", the
                // eighth column is returned. The length check skips short lines instead of letting
                // the index throw.
                if (columns.Length > 7 && columns[2] == group.Size)
                {
                    // The file has dot decimals, whatever the current culture.
                    return Convert.ToDouble(columns[7], CultureInfo.InvariantCulture);
                }
                
            }

            return 0.0;
        }

        Tekla.Structures.Model.Model model = new Tekla.Structures.Model.Model();
    }
}
