/*
 * Reports the DZ1 chamfer value shared by a contour plate's corners as a custom property, with the
 * integer, string and double getters all delegating to one calculation. That calculation looks the
 * object up by id through a model connection held for the instance's lifetime. It returns 0 for
 * anything that is not a contour plate and -1 when the corners disagree.
 */
using System;
using System.Collections;
using System.ComponentModel.Composition;
using Tekla.Structures.CustomPropertyPlugin;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace CUSTOM.DZ1
{
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.DZ1")]
    // For more info on custom properties in Tekla Structures, please refer to
    // https://developer.tekla.com/tedocs/pages/ui/documentation/custom-properties-using-c-plug-ins-tutorial
    public class Dz1 : ICustomPropertyPlugin
    {
        public int GetIntegerProperty(int objectId)
        {
            // Convert.ToInt16 rounds to the nearest whole number, with halves going to the even
            // neighbour, so 2.5 reports 2 and 3.5 reports 4.
            return Convert.ToInt16(DZ1(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            return DZ1(objectId).ToString();
        }

        public double GetDoubleProperty(int objectId)
        {
            return DZ1(objectId);
        }

        public double DZ1(int objectId)
        {
            double value = 0;
            ModelObject mObject = model.SelectModelObject(new Tekla.Structures.Identifier(objectId));
            ContourPlate plate = mObject as ContourPlate;
            if (plate == null)
            {
                return value;
            }
            ArrayList contour = plate.Contour.ContourPoints;
            value = ((ContourPoint)contour[0]).Chamfer.DZ1;
            foreach (ContourPoint cp in contour)
            {
                // After the first mismatch the value is -1 and later points are compared against
                // -1, so DZ1 values 5, 5, 8, 5 give -1, while 5, 5, 5 give 5.
                if (cp.Chamfer.DZ1 != value) value = -1.0;
            }
            return value;
        }

        Tekla.Structures.Model.Model model = new Tekla.Structures.Model.Model();
    }
}
