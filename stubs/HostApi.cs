// Stand-in for the host CAD program's API, which no registry serves: just the members that the
// plug-ins, the example and the tests call. One open model is kept in memory for the process.
using System.Collections;
using System.Collections.Generic;

namespace Tekla.Structures
{
    public class Identifier
    {
        public Identifier(int id)
        {
            ID = id;
        }

        public int ID { get; set; }
    }
}

namespace Tekla.Structures.CustomPropertyPlugin
{
    public interface ICustomPropertyPlugin
    {
        int GetIntegerProperty(int objectId);
        double GetDoubleProperty(int objectId);
        string GetStringProperty(int objectId);
    }
}

namespace Tekla.Structures.Geometry3d
{
    public class Point
    {
    }
}

namespace Tekla.Structures.Model
{
    public class Model
    {
        // Shared by every Model: the one open model.
        internal static Dictionary<int, ModelObject> Objects = new Dictionary<int, ModelObject>();

        public ModelObject SelectModelObject(Identifier id)
        {
            ModelObject modelObject;
            Objects.TryGetValue(id.ID, out modelObject);
            return modelObject;
        }
    }

    public abstract class ModelObject
    {
        private Dictionary<string, string> properties = new Dictionary<string, string>();

        public Identifier Identifier { get; private set; }

        /// <summary>
        /// Returns nothing and cannot fail, unlike Tekla's Insert, which returns a bool; IDs are
        /// the count plus one, so the first object gets 1.
        /// </summary>
        public void Insert()
        {
            Identifier = new Identifier(Model.Objects.Count + 1);
            Model.Objects[Identifier.ID] = this;
        }

        public void SetUserProperty(string name, string value)
        {
            properties[name] = value;
        }

        // Leaves value as it was when nothing is set under name.
        public bool GetReportProperty(string name, ref string value)
        {
            if (!properties.ContainsKey(name)) return false;
            value = properties[name];
            return true;
        }
    }

    public class Assembly : ModelObject
    {
    }

    public class Profile
    {
        public string ProfileString { get; set; } = "";
    }

    public class Part : ModelObject
    {
        private Assembly assembly = new Assembly();

        public Profile Profile { get; set; } = new Profile();

        /// <summary>
        /// Gives an Assembly that was never inserted, so its Identifier is null.
        /// </summary>
        public Assembly GetAssembly()
        {
            return assembly;
        }
    }

    public class Contour
    {
        public ArrayList ContourPoints { get; set; } = new ArrayList();
    }

    public class ContourPlate : Part
    {
        public Contour Contour { get; set; } = new Contour();
    }

    public class Chamfer
    {
        public double DZ1 { get; set; }
    }

    public class ContourPoint : Geometry3d.Point
    {
        public Chamfer Chamfer { get; set; } = new Chamfer();
    }

    public class RebarGroup : ModelObject
    {
        public string Size { get; set; }

        public ModelObject Father { get; set; }
    }
}
