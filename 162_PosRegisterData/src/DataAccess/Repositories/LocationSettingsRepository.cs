using System;
using Syrator.Foundation;
using Pos.Common.Data.DataAccess;
using Pos.Register.Data.Models;
using Pos.Register.Interfaces.DataAccess;
using Pos.Settings;

namespace Pos.Register.Data.DataAccess.Repositories
{
    /// <summary>
    /// The LocationSettingsRepository provides the register with a simple way to store the location settings.
    /// </summary>
    public class LocationSettingsRepository : ILocationSettingsRepository
    {
        /// <summary>
        /// The constructor for the LocationsSettingsRepository.
        /// </summary>
        /// <param name="repository">The repository for the location settings.</param>
        public LocationSettingsRepository(IRepository<string, LocationSettingsModel> repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Inserts or Updates the database with the current register settings.
        /// </summary>
        /// <param name="settings">Location Settings for the register</param>
        public void AddSettings(ILocationSettings settings, DateTime? employeeDomainLastUpdated)
        {
            // Every setting is stored under the single key "DataSet", so only one location's
            // settings are ever kept.
            var xml = XmlSerializer.WriteObject(LocationSettingsXmlName, (IXmlSerialize)settings, SettingsHelper.WriteOptions);

            var locationSettingsModel = new LocationSettingsModel
            (
                settings.Version,
                xml,
                settings.LocationId,
                settings.Id,
                settings.GroupLocationNumber,
                settings.LocationSystemNumber,
                settings.LocationSystemName,
                employeeDomainLastUpdated
            );

            // Insert is used here. The upsert methods call this method only when no row exists
            // yet.
            _repository.Insert(LocationSettingsXmlName, locationSettingsModel);
        }

        /// <summary>
        /// Gets the saved register settings.
        /// </summary>
        /// <param name="xml">The Xml String produced by serializing the Settings returned.</param>
        /// <returns>The current settings for the register.</returns>
        public ILocationSettings GetSettings(out string xml)
        {
            xml = null;
            var model = _repository.GetById(LocationSettingsXmlName);

            if (model == null)
            {
                return null;
            }

            xml = model.LocationSettingsXml;
            // Identity and version fields are taken from the model's columns and override the same
            // values inside the XML.
            LocationSettings settings = XmlSerializer.ReadObject<LocationSettings>(LocationSettingsXmlName, model.LocationSettingsXml);
            settings.Version = model.Version;
            settings.LocationId = model.LocationId;
            settings.GroupLocationNumber = model.GroupLocationNumber;
            settings.LocationSystemNumber = model.LocationSystemNumber;
            settings.LocationSystemName = model.LocationSystemName;
            settings.Id = model.SettingsId;

            return settings;
        }

        /// <summary>
        /// Gets the saved register settings version.
        /// </summary>
        /// <returns>The version needed to check when wanted the settings from server.</returns>
        public LocationSettingsVersion GetSettingsVersion()
        {
            var model = _repository.GetById(LocationSettingsXmlName);

            if (model == null)
            {
                // Version 0 with no date means nothing is stored yet.
                return new LocationSettingsVersion(0, null);
            }

            return new LocationSettingsVersion(model.Version, model.EmployeeDomainLastUpdated);
        }

        /// <summary>
        /// Updates the group location number based on synchronization between Server and InStore
        /// </summary>
        /// <param name="groupLocationNumber">The group location number represents the next range of check numbers.</param>
        public void UpdateGroupLocationNumberLocationSettings(int groupLocationNumber)
        {
            var model = _repository.GetById(LocationSettingsXmlName);
            // Assumes the settings row already exists. It throws if the row was never saved.
            model.GroupLocationNumber = groupLocationNumber;
            _repository.Update(LocationSettingsXmlName, model);
        }

        /// <summary>
        /// Inserts or Updates the database with the current register settings.
        /// </summary>
        /// <param name="settings">Location Settings for the register</param>
        public void UpsertSettings(ILocationSettings settings)
        {
            // This overload leaves the stored EmployeeDomainLastUpdated as it is. LocationId and
            // the location numbers are also not refreshed from the new settings; the name is.
            var dbSettings = _repository.GetById(LocationSettingsXmlName);

            if (dbSettings == null)
            {
                AddSettings(settings, null);
                return;
            }

            var newXml = XmlSerializer.WriteObject(LocationSettingsXmlName, (IXmlSerialize)settings, SettingsHelper.WriteOptions);

            dbSettings.LocationSettingsXml = newXml;
            dbSettings.SettingsId = settings.Id;
            dbSettings.Version = settings.Version;
            dbSettings.LocationSystemName = settings.LocationSystemName;
            _repository.Update(LocationSettingsXmlName, dbSettings);
        }

        /// <summary>
        /// Same as the other overload, but it also overwrites EmployeeDomainLastUpdated, which can
        /// be set to null.
        /// </summary>
        public void UpsertSettings(ILocationSettings settings, DateTime? employeeDomainLastUpdated)
        {
            var dbSettings = _repository.GetById(LocationSettingsXmlName);

            if (dbSettings == null)
            {
                AddSettings(settings, employeeDomainLastUpdated);
                return;
            }

            var newXml = XmlSerializer.WriteObject(LocationSettingsXmlName, (IXmlSerialize)settings, SettingsHelper.WriteOptions);

            dbSettings.LocationSettingsXml = newXml;
            dbSettings.SettingsId = settings.Id;
            dbSettings.Version = settings.Version;
            dbSettings.LocationSystemName = settings.LocationSystemName;
            dbSettings.EmployeeDomainLastUpdated = employeeDomainLastUpdated;
            _repository.Update(LocationSettingsXmlName, dbSettings);
        }

        private readonly IRepository<string, LocationSettingsModel> _repository;
        private const string LocationSettingsXmlName = "DataSet";
    }
}
