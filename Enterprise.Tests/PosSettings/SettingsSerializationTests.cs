/*
 * Builds settings objects (a survey with one question, a job, loyalty options and an alternate
 * menu), writes each to its binary or XML form with the foundation serializers, reads it straight
 * back and asserts that the fields survive. CreateSurvey and AssertSameSurvey are shared by the
 * two survey tests, so both forms are checked against the same values. The other tests check only
 * the fields they assert. No state is shared between tests.
 */
using System;
using Pos;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Xunit;

namespace Enterprise.Tests.PosSettings
{
    /// <summary>Binary and XML round trips of a location settings object (ISerialize, IXmlSerialize).</summary>
    public class SettingsSerializationTests
    {
        private static Survey CreateSurvey()
        {
            // EntityId is new on each call, so the assertions compare against this same instance
            // rather than against fixed values.
            var survey = new Survey
            {
                Id = 7,
                Name = "Lunch",
                EntityId = Guid.NewGuid(),
                Active = false,
                Title = "How was lunch?",
                PublicKey = "lunch-2024",
                StartDate = new DateTime(2024, 5, 1),
                EndDate = new DateTime(2024, 5, 31),
                EnforceDateRange = true,
                DaysAfterOrderToComplete = 3,
            };
            // After the round trip only SurveyQuestionId and Position of this entry are checked;
            // its Id is not.
            survey.Questions.Add(new SurveySurveyQuestion { Id = 1, Position = 2, SurveyQuestionId = 40 });
            return survey;
        }

        private static void AssertSameSurvey(Survey expected, Survey actual)
        {
            Assert.Equal(expected.Id, actual.Id);
            Assert.Equal(expected.Name, actual.Name);
            Assert.Equal(expected.EntityId, actual.EntityId);
            Assert.Equal(expected.Active, actual.Active);
            Assert.Equal(expected.Title, actual.Title);
            Assert.Equal(expected.PublicKey, actual.PublicKey);
            Assert.Equal(expected.StartDate, actual.StartDate);
            Assert.Equal(expected.EndDate, actual.EndDate);
            Assert.Equal(expected.EnforceDateRange, actual.EnforceDateRange);
            Assert.Equal(expected.DaysAfterOrderToComplete, actual.DaysAfterOrderToComplete);
            // Assert.Single fails if the read survey has no question or more than one, so a lost
            // or duplicated entry is caught.
            var question = Assert.Single(actual.Questions);
            Assert.Equal(40, question.SurveyQuestionId);
            Assert.Equal(2, question.Position);
        }

        [Fact]
        public void ASurveyComesBackFromItsBinaryForm()
        {
            var survey = CreateSurvey();

            AssertSameSurvey(survey, BinarySerializer.ReadObject<Survey>(BinarySerializer.WriteObject(survey)));
        }

        [Fact]
        public void ASurveyComesBackFromItsXmlForm()
        {
            var survey = CreateSurvey();

            // The read must be given the same element name, "Survey", that the write used.
            var xml = XmlSerializer.WriteObject("Survey", survey);

            AssertSameSurvey(survey, XmlSerializer.ReadObject<Survey>("Survey", xml));
        }

        [Fact]
        public void AJobRequiringTipReportingComesBackFromItsBinaryForm()
        {
            // Only RequireTipReporting and SectionId are asserted; Id and Name are set but not
            // checked.
            var job = new Pos.Settings.Job { Id = 4, Name = "Server", RequireTipReporting = true, SectionId = 2 };

            var read = BinarySerializer.ReadObject<Pos.Settings.Job>(BinarySerializer.WriteObject(job));

            Assert.True(read.RequireTipReporting);
            Assert.Equal(2, read.SectionId);
        }

        [Fact]
        public void PaytronixOptionsWithPerksComeBackFromTheirBinaryForm()
        {
            var options = new PaytronixLoyaltyOptions { ApplyAllRewardsPerk = 11, ApplyStoredValuePerk = 12, DefaultLoyaltyItemId = 5, Username = "store" };

            var read = BinarySerializer.ReadObject<PaytronixLoyaltyOptions>(BinarySerializer.WriteObject(options));

            Assert.Equal(11, read.ApplyAllRewardsPerk);
            Assert.Equal(12, read.ApplyStoredValuePerk);
            Assert.Equal(5, read.DefaultLoyaltyItemId);
            Assert.Equal("store", read.Username);
        }

        [Fact]
        public void AnAlternateMenuWithALocalTimeComesBackFromItsXmlForm()
        {
            // A local time is written with its offset, "10:30:00+01:00", which is 14 characters long.
            var menu = new OnlineOrderingAlternateMenu { Id = 3, StartTime = new DateTime(2024, 1, 1, 10, 30, 0, DateTimeKind.Local) };

            var read = XmlSerializer.ReadObject<OnlineOrderingAlternateMenu>("Menu", XmlSerializer.WriteObject("Menu", menu));

            // The read time of day is expected to equal the original converted to UTC. For
            // example, 10:30 local at +01:00 should read back as 09:30. On a machine whose zone is
            // UTC, the two sides match either way.
            Assert.Equal(menu.StartTime.ToUniversalTime().TimeOfDay, read.StartTime.TimeOfDay);
        }
    }
}
