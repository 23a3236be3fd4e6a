/*
 * Reports the assembly position of the part that a rebar group belongs to, as a string property
 * only; the integer and double getters return 0. The string stays "Error" when the object is not a
 * rebar group.
 */
using System;
using System.ComponentModel.Composition;
using Tekla.Structures.CustomPropertyPlugin;
using Tekla.Structures.Model;

namespace CUSTOM.REBAR.ASSEMBLY
{
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.REBAR.ASSEMBLY")]
    // For more info on custom properties in Tekla Structures, please refer to
    // https://developer.tekla.com/tedocs/pages/ui/documentation/custom-properties-using-c-plug-ins-tutorial
    class RebarAssemblyPosition : ICustomPropertyPlugin
    {
        public int GetIntegerProperty(int objectId)
        {
            return 0;
        }

        public double GetDoubleProperty(int objectId)
        {
            return 0.0;
        }

        public string GetStringProperty(int objectId)
        {
            return RebarAssembly(objectId);
        }

        public String RebarAssembly(int objectId)
        {
            ModelObject mObject = model.SelectModelObject(new Tekla.Structures.Identifier(objectId));
            String Result = "Error";
            RebarGroup rebar = mObject as RebarGroup;
            // The null-conditional lets this run before the rebar null check. When the father is
            // not a Part, father is null and the assembly lookup below is skipped, leaving
            // "Error".
            Part father = rebar?.Father as Part;
            if (rebar == null)
            {
                return Result;
            }

            // Result is passed by reference so that the report lookup can overwrite the "Error"
            // default in place.
            father?.GetAssembly().GetReportProperty("ASSEMBLY_POS", ref Result);
            
            return Result;
        }

        Tekla.Structures.Model.Model model = new Tekla.Structures.Model.Model();
    }
}
