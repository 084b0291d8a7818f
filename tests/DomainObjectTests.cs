/*
 * Tests pin down how domain objects apply their field rules: ApplyDatabaseRules truncates
 * over-long fields only when the configuration section turns ApplyTruncateTo on, and
 * CheckFieldLengths reports fields longer than MaxLength. Each configuration test rewrites the
 * host's config file and refreshes the section. It then reads the section back through
 * DatabaseRulesConfiguration or runs the rules on a Sample. Both methods return field names, each
 * followed by a newline.
 */
using System.Configuration;
using System.IO;
using CAPS.Modules.Domain;
using Xunit;

namespace CAPS.Modules.Domain.Tests
{
    /// <summary>
    /// The three fields cover a limit with a friendly name, a limit without one, and a friendly
    /// name with no limits.
    /// </summary>
    public class Sample : DomainObject
    {
        [DatabaseRules(FieldFriendlyName = "Name", TruncateTo = 10, MaxLength = 10)]
        public string Name;

        [DatabaseRules(TruncateTo = 5, MaxLength = 5)]
        public string Code;

        [DatabaseRules(FieldFriendlyName = "Note")]
        public string Note;
    }

    /// <summary>
    /// Every test here rewrites the configuration file that the test host reads, so they stay in
    /// one class and never run at once.
    /// </summary>
    public class ApplyDatabaseRulesTests
    {
        /// <summary>
        /// Declares the section group and its handler type, so the body that Section builds can be
        /// parsed under CAPS.Uniform.
        /// </summary>
        private const string SectionDeclaration =
            "<configSections><sectionGroup name=\"CAPS.Uniform\"><section name=\"DatabaseRulesConfiguration\" " +
            "type=\"CAPS.Modules.Domain.DatabaseRulesConfigurationSectionHandler, CAPS.Modules.Domain\" />" +
            "</sectionGroup></configSections>";

        /// <summary>
        /// Wraps the given text as the ApplyTruncateTo value; the tests pass either "true" or the
        /// unparseable "maybe".
        /// </summary>
        private static string Section(string applyTruncateTo)
        {
            return SectionDeclaration + "<CAPS.Uniform><DatabaseRulesConfiguration><ApplyTruncateTo>" +
                applyTruncateTo + "</ApplyTruncateTo></DatabaseRulesConfiguration></CAPS.Uniform>";
        }

        private static void WriteConfiguration(string content)
        {
            // The path is the running executable's configuration file, which is the one
            // ConfigurationManager reads.
            string path = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\" ?><configuration>" + content + "</configuration>");
            // Without the refresh, a section cached by an earlier test would be returned instead
            // of the new file's contents.
            ConfigurationManager.RefreshSection("CAPS.Uniform/DatabaseRulesConfiguration");
        }

        [Fact]
        public void Configuration_IsReadFromTheSection()
        {
            WriteConfiguration(Section("true"));

            Assert.True(DatabaseRulesConfiguration.GetDatabaseRulesConfiguration().ApplyTruncateTo);
        }

        [Fact]
        public void ApplyDatabaseRules_TruncatesLongFieldsAndListsFriendlyNames()
        {
            WriteConfiguration(Section("true"));
            Sample sample = new Sample { Name = "A name far too long", Code = "ABCDEFG", Note = "A note that has no limit" };

            string result = sample.ApplyDatabaseRules();

            // Code is truncated too, but it has no friendly name, so only Name appears in the
            // result.
            Assert.Equal("Name\n", result);
            // With TruncateTo 10, "A name " keeps seven characters and "..." adds three, making
            // ten; Code, with a limit of 5, keeps "AB" plus the dots.
            Assert.Equal("A name ...", sample.Name);
            Assert.Equal("AB...", sample.Code);
            Assert.Equal("A note that has no limit", sample.Note);
        }

        [Theory]
        [InlineData("0123456789")]
        [InlineData(null)]
        public void ApplyDatabaseRules_LeavesValuesWithinTheLimitAndNull(string name)
        {
            WriteConfiguration(Section("true"));
            Sample sample = new Sample { Name = name };

            // Ten characters exactly meet the limit, so nothing is cut; a null value is likewise
            // left alone and not reported.
            Assert.Equal(string.Empty, sample.ApplyDatabaseRules());
            Assert.Equal(name, sample.Name);
        }

        [Fact]
        public void MissingSection_GivesDefaultAndTruncatesNothing()
        {
            WriteConfiguration(string.Empty);
            Sample sample = new Sample { Name = "A name far too long" };

            Assert.False(DatabaseRulesConfiguration.GetDatabaseRulesConfiguration().ApplyTruncateTo);
            Assert.Equal(string.Empty, sample.ApplyDatabaseRules());
            Assert.Equal("A name far too long", sample.Name);
        }

        [Fact]
        public void BrokenSection_GivesNullAndTruncatesNothing()
        {
            // "maybe" is not a boolean, so reading the section yields null, and ApplyDatabaseRules
            // then changes nothing.
            WriteConfiguration(Section("maybe"));
            Sample sample = new Sample { Name = "A name far too long" };

            Assert.Null(DatabaseRulesConfiguration.GetDatabaseRulesConfiguration());
            Assert.Equal(string.Empty, sample.ApplyDatabaseRules());
            Assert.Equal("A name far too long", sample.Name);
        }
    }

    public class CheckFieldLengthsTests
    {
        [Fact]
        public void CheckFieldLengths_NamesTooLongFieldsByFriendlyNameElseFieldName()
        {
            Sample sample = new Sample { Name = "A name far too long", Code = "ABCDEFG", Note = "A note that has no limit" };

            // Code has no friendly name, so its field name is reported; Note has no MaxLength and
            // is never listed.
            Assert.Equal("Name\nCode\n", sample.CheckFieldLengths());
        }

        [Fact]
        public void CheckFieldLengths_PassesValueOfExactlyMaxLengthAndNull()
        {
            Sample sample = new Sample { Name = "0123456789", Code = null };

            Assert.Equal(string.Empty, sample.CheckFieldLengths());
        }
    }
}
