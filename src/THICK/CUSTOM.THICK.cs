/*
 * Reports a thickness for a part as the smallest whole number found in its profile string. Objects
 * that are not parts, and profiles without digits, give -1. The profile is scanned character by
 * character, and each run of consecutive digits is collected as one number. The integer, double
 * and string getters all return that same integer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Tekla.Structures.CustomPropertyPlugin;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace CUSTOM.THICK
{

    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.THICK")]
    // For more info on custom properties in Tekla Structures, please refer to
    // https://developer.tekla.com/tedocs/pages/ui/documentation/custom-properties-using-c-plug-ins-tutorial
    class Thick : ICustomPropertyPlugin
    {
        public int GetIntegerProperty(int objectId)
        {
            return GetThickness(objectId);
        }

        public double GetDoubleProperty(int objectId)
        {
            return GetThickness(objectId);
        }

        public string GetStringProperty(int objectId)
        {
            return GetThickness(objectId).ToString();
        }

        private int GetThickness(int objectId)
        {
            ModelObject mObject = model.SelectModelObject(new Tekla.Structures.Identifier(objectId));
            int thickness = -1;
            if (!(mObject is Part))
            {
                return thickness;
            }

            Part myPart = mObject as Part;
            List<int> thicks = new List<int>();

            string Profile = myPart.Profile.ProfileString;
            string nummer = "";
            // The loop runs one step past the last character, so a digit run that ends the string
            // is still flushed into the list. For example, "PL20*300" yields 20 and 300.
            for (int i = 0; i <= Profile.Length; i++)
            {
                if (i < Profile.Length && Char.IsDigit(Profile[i]))
                    nummer += Profile[i];
                else if (nummer.Length > 0)
                {
                    // Each digit run is parsed on its own, so a separator such as '*' ends one
                    // number and a new run starts the next.
                    thicks.Add(int.Parse(nummer));
                    nummer = "";
                }
            }
			// Sorting in ascending order makes First the smallest number, so "PL20*300" reports
			// 20. An empty list leaves the -1 default.
			thicks.Sort();
            if (thicks.Count > 0) thickness = thicks.First();
            
            return thickness;
        }

        Tekla.Structures.Model.Model model = new Tekla.Structures.Model.Model();
    }
}
