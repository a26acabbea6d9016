/*
 * Stores the feature flag list as one record under a fixed key in an injected key-value
 * repository. Adding replaces the whole list and stamps it with the current UTC time. Deleting
 * removes that record, and reading falls back to the default model's list when nothing is stored.
 */
using System;
using System.Collections.Generic;
using Pos.Common.Data.DataAccess;
using Pos.InStoreClientService.Data;
using Pos.Register.Data.Models;
using Pos.Windows.Interfaces;

namespace Pos.Register.Data.DataAccess
{
    public class FeatureFlagRepository : IFeatureFlagRepository
    {
        private const string FeatureFlagsKey = "FeatureFlags";
        private readonly IRepository<string, FeatureFlagModel> _repository;

        public FeatureFlagRepository(IRepository<string, FeatureFlagModel> repository)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        }

        public void AddFeatureFlags(List<FeatureFlag> featureFlags)
        {
            var model = new FeatureFlagModel(featureFlags, DateTime.UtcNow);
            _repository.Upsert(FeatureFlagsKey, model);
        }

        public void DeleteFeatureFlags()
        {
            _repository.Delete(FeatureFlagsKey);
        }

        public List<FeatureFlag> GetFeatureFlags()
        {
            // The default list is used both when no record exists and when the stored record has a
            // null list.
            return _repository.GetById(FeatureFlagsKey)?.FeatureFlags ?? FeatureFlagModel.Default.FeatureFlags;
        }
    }
}
