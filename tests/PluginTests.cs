/*
 * xUnit tests that find each plug-in through MEF the same way the host does, build model objects
 * with small helpers, and check the integer, double and string values each plug-in returns. The
 * helpers insert plates, parts and rebar groups. Plate and Rebar return identifiers, while Part
 * returns the part itself so its identifier and assembly can be used later. Each test checks
 * normal values and also the fallback values for objects of the wrong kind or with inconsistent
 * data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.IO;
using System.Linq;
using Tekla.Structures.CustomPropertyPlugin;
using Tekla.Structures.Model;
using Xunit;

namespace CUSTOM.Tests
{
    public class PluginTests
    {
        // Found as the host finds it: by its CustomProperty name among the plug-in DLLs.
        static ICustomPropertyPlugin Plugin(string name)
        {
            var container = new CompositionContainer(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "CUSTOM.*.dll"));
            // Single throws when no DLL, or more than one, exports the requested name, so a
            // missing or duplicated plug-in fails the test.
            return container.GetExports<ICustomPropertyPlugin, IDictionary<string, object>>()
                .Single(e => (string)e.Metadata["CustomProperty"] == name).Value;
        }

        /// <summary>
        /// Inserts a contour plate with one point per given DZ1 value and returns its identifier.
        /// </summary>
        static int Plate(params double[] dz1s)
        {
            var plate = new ContourPlate();
            foreach (double dz1 in dz1s)
            {
                var point = new ContourPoint();
                point.Chamfer.DZ1 = dz1;
                plate.Contour.ContourPoints.Add(point);
            }
            plate.Insert();
            return plate.Identifier.ID;
        }

        static Part Part(string profile)
        {
            var part = new Part();
            part.Profile.ProfileString = profile;
            part.Insert();
            return part;
        }

        /// <summary>
        /// The rebar's father is the given part; the returned identifier is what the plug-ins are
        /// queried with.
        /// </summary>
        static int Rebar(string size, Part father)
        {
            var rebar = new RebarGroup { Size = size, Father = father };
            rebar.Insert();
            return rebar.Identifier.ID;
        }

        [Fact]
        public void Dz1()
        {
            var dz1 = Plugin("CUSTOM.DZ1");
            // All three chamfers share DZ1 10, so the plug-in returns 10 as a double, an integer
            // and a string. A single differing value (15) gives -1.0, and a part that is not a
            // plate gives 0.0.
            int plate = Plate(10, 10, 10);
            Assert.Equal(10.0, dz1.GetDoubleProperty(plate));
            Assert.Equal(10, dz1.GetIntegerProperty(plate));
            Assert.Equal("10", dz1.GetStringProperty(plate));
            Assert.Equal(-1.0, dz1.GetDoubleProperty(Plate(10, 15, 10)));
            Assert.Equal(0.0, dz1.GetDoubleProperty(Part("PL20*300").Identifier.ID));
        }

        [Fact]
        public void Thick()
        {
            var thick = Plugin("CUSTOM.THICK");
            // PL20*300 yields a thickness of 20; an HEA profile and a rebar both give -1.
            Assert.Equal(20, thick.GetIntegerProperty(Part("PL20*300").Identifier.ID));
            Assert.Equal(-1, thick.GetIntegerProperty(Part("HEA").Identifier.ID));
            Assert.Equal(-1, thick.GetIntegerProperty(Rebar("12", Part("PL20*300"))));
        }

        [Fact]
        public void GradeMweight()
        {
            // The file holds two database lines, for sizes 10 and 12; the plug-in returns the last
            // column, so size 12 gives 0.888.
            File.WriteAllText("C:\\TeklaStructures\\21.1\\Environments\\Ixsatix\\profil\\rebar_database.inp",
                "B500B MAIN 10 10 78.5 20 100 0.617\nB500B MAIN 12 12 113.1 24 120 0.888\n");
            var weight = Plugin("CUSTOM.GRADE_MWEIGHT");
            var part = Part("PL20*300");
            Assert.Equal(0.888, weight.GetDoubleProperty(Rebar("12", part)));
            // A size missing from the database and a non-rebar object both give 0.0.
            Assert.Equal(0.0, weight.GetDoubleProperty(Rebar("14", part)));
            Assert.Equal(0.0, weight.GetDoubleProperty(part.Identifier.ID));
            // The file's dot decimals read the same under a comma decimal locale.
            var culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as its decimal separator; restoring the culture in finally keeps
            // it from leaking into other tests.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(0.888, weight.GetDoubleProperty(Rebar("12", part)));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void RebarAssembly()
        {
            var assembly = Plugin("CUSTOM.REBAR.ASSEMBLY");
            var part = Part("PL20*300");
            // The rebar's value comes from ASSEMBLY_POS on its father's assembly, here B12.
            part.GetAssembly().SetUserProperty("ASSEMBLY_POS", "B12");
            int rebar = Rebar("12", part);
            Assert.Equal("B12", assembly.GetStringProperty(rebar));
            // For this property, the integer and double forms return zero.
            Assert.Equal(0, assembly.GetIntegerProperty(rebar));
            Assert.Equal(0.0, assembly.GetDoubleProperty(rebar));
            // A non-rebar object and a rebar whose father's assembly has no ASSEMBLY_POS both
            // return the string Error.
            Assert.Equal("Error", assembly.GetStringProperty(part.Identifier.ID));
            Assert.Equal("Error", assembly.GetStringProperty(Rebar("12", Part("PL10"))));
        }
    }
}
