/*
 * Exercises Entity through three small subclasses: Kid, SchoolKid derived from Kid, and Teacher,
 * which is unrelated to Kid. Basic tests check EID generation and loading, field access by name,
 * field listing, equality and serialization. Edge tests cover null EIDs, equality across types,
 * missing KidID input and misspelled field names.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web.Script.Serialization;
using Kids.Entities;
using Xunit;

namespace Kids.Entities.Tests
{
    [Serializable]
    public class Kid : Entity
    {
        public Kid() { }
        public Kid(string eID) : base(eID) { }
        public string Name { get; set; }
    }

    /// <summary>
    /// Derives from Kid so a test can check that a subclass sharing an EID compares equal to a Kid.
    /// </summary>
    [Serializable]
    public class SchoolKid : Kid
    {
        public SchoolKid(string eID) : base(eID) { }
    }

    /// <summary>
    /// Shares Entity but not Kid, so a test can check that equal EIDs across unrelated types do not
    /// make records equal.
    /// </summary>
    [Serializable]
    public class Teacher : Entity
    {
        public Teacher(string eID) : base(eID) { }
    }

    public class EntityTests
    {
        #region [ Basic use ]

        [Fact]
        public void NewRecordGetsGeneratedEID()
        {
            var kid = new Kid();
            // A generated EID is three 8-character base32 groups joined by hyphens, and it must
            // equal the KidID value.
            Assert.Matches("^[A-Z2-7]{8}-[A-Z2-7]{8}-[A-Z2-7]{8}$", kid.EID);
            Assert.Equal(kid.KidID.Value, kid.EID);
            Assert.True(kid.IsNew);
            Assert.NotEqual(kid.EID, new Kid().EID);
        }

        [Fact]
        public void LoadedRecordKeepsGivenEID()
        {
            var kid = new Kid("K1");
            Assert.Equal("K1", kid.EID);
            Assert.False(kid.IsNew);
            // A null EID is kept as given; unlike KidID below, it is not replaced by a generated
            // one.
            Assert.Null(new Kid(null).EID);
        }

        [Fact]
        public void FieldsAreReadAndWrittenByName()
        {
            var kid = new Kid();
            kid.SetValueForField("Name", "Ann");
            Assert.Equal("Ann", kid.Name);
            kid.Name = "Bob";
            Assert.Equal("Bob", kid.GetValueOfField("Name"));
        }

        [Fact]
        public void ListFieldsNamesEveryPublicProperty()
        {
            // Names are sorted before comparing, so the order GetListFields returns does not
            // matter; KidID is listed here yet must be absent from the JSON below.
            Assert.Equal(new[] { "EID", "IsNew", "KidID", "Name" },
                new Kid().GetListFields().OrderBy(n => n));
        }

        [Fact]
        public void RecordsWithOneEIDCompareEqual()
        {
            var kid = new Kid("K1");
            var same = new SchoolKid("K1");
            Assert.True(kid.Equals(same));
            Assert.True(kid == same);
            Assert.False(kid != same);
            Assert.Equal(kid.GetHashCode(), same.GetHashCode());
            Assert.True(kid != new Kid("K2"));
        }

        [Fact]
        public void RecordSerializes()
        {
            var kid = new Kid("K1") { Name = "Ann" };
            var json = new JavaScriptSerializer().Serialize(kid);
            Assert.Contains("\"Name\":\"Ann\"", json);
            Assert.Contains("\"EID\":\"K1\"", json);
            Assert.DoesNotContain("KidID", json);

            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, kid);
                stream.Position = 0;
                var copy = (Kid)formatter.Deserialize(stream);
                Assert.Equal("Ann", copy.Name);
                // The deserialized copy is a separate object, so == must hold by EID rather than
                // by reference.
                Assert.True(copy == kid);
            }
        }

        [Fact]
        public void KidIDValueIsGeneratedOnceOrKeptAsGiven()
        {
            var id = new KidID();
            // 26 is three groups of 8 plus two hyphens, matching the EID format; Assert.Same
            // expects repeated reads to return one string instance.
            Assert.Equal(26, id.Value.Length);
            Assert.Same(id.Value, id.Value);
            Assert.Equal("K1", new KidID("K1").Value);
        }

        [Fact]
        public void ShortCodesAreNewBase32Codes()
        {
            var code4 = KidID.GeneratorCode4();
            var code6 = KidID.GeneratorCode6();
            Assert.Matches("^[A-Z2-7]{4}$", code4);
            Assert.Matches("^[A-Z2-7]{6}$", code6);
            // Two calls are expected to differ; with 32^6 = 1,073,741,824 possible codes, a repeat
            // can happen but is rare.
            Assert.NotEqual(code6, KidID.GeneratorCode6());
        }

        #endregion

        #region [ Edge cases ]

        [Fact]
        public void NullEIDEqualsOnlyItself()
        {
            var kid = new Kid(null);
            Assert.True(kid.Equals(kid));
            // A record with a null EID must equal itself, while two separate null-EID records must
            // differ.
            Assert.False(kid.Equals(new Kid(null)));
            Assert.True((Kid)null == null);
            Assert.False(kid == null);
        }

        [Fact]
        public void UnrelatedTypesWithOneEIDDiffer()
        {
            Assert.False(new Kid("K1").Equals(new Teacher("K1")));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        public void KidIDReplacesMissingId(string id)
        {
            Assert.Matches("^[A-Z2-7]{8}-[A-Z2-7]{8}-[A-Z2-7]{8}$", new KidID(id).Value);
        }

        [Fact]
        public void UnknownFieldNameThrows()
        {
            var kid = new Kid();
            // A misspelled name is expected to throw NullReferenceException rather than an
            // argument error, so callers must pass exact property names.
            Assert.Throws<NullReferenceException>(() => kid.GetValueOfField("Nmae"));
            Assert.Throws<NullReferenceException>(() => kid.SetValueForField("Nmae", "Ann"));
        }

        #endregion
    }
}
