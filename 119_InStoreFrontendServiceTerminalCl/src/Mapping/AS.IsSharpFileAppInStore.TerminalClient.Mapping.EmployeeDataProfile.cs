/*
 * Builds an AutoMapper profile that turns employee-data contract objects into Pos entities. These
 * cover employees, jobs, employee jobs, locations, screen schedule items, job menus, permissions
 * and security levels. Both constructors end in the private CreateMap(ILogger), which registers
 * every map. The resolver lambdas keep that logger and use it to report base-64 decode failures,
 * mapping the field to null rather than failing the whole mapping. Collection maps build the Pos
 * collection in ConstructUsing and map each element through context.Mapper, so the element maps
 * must be part of the same mapper configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Syrator.InStoreFrontendService.Contracts.EmployeeData;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    /// <summary>
    /// Manages converting from DTOs to Entities.
    /// </summary>
    public class EmployeeDataProfile : Profile
    {
        /// <summary>
        /// Default constructor required by AutoMapper.
        /// or else you must specifically call the constructor
        /// that takes an argument.
        /// </summary>
        public EmployeeDataProfile()
        {
            // NullLogger.Instance discards every message, so a profile built this way still maps
            // undecodable card numbers, PINs and fingerprints to null, with no record of the
            // failure.
            this.CreateMap(NullLogger.Instance);
        }

        /// <summary>
        /// Profile used to create maps for employee data.
        /// </summary>
        /// <param name="logger">Logger for errors.</param>
        public EmployeeDataProfile(ILogger logger)
        {
            // The check runs before any map is registered, so a profile never exists whose
            // resolvers would later call LogError on a null logger in the middle of mapping.
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            this.CreateMap(logger);
        }

        /// <summary>
        /// Converts a HashSet&lt;DayOfWeek&gt; to Pos.Days.
        /// </summary>
        /// <param name="src">Set of days.</param>
        /// <returns>Pos.Days with set flags.</returns>
        private Pos.Days ConvertDays(HashSet<DayOfWeek> src)
        {
            // Starting from None means an empty set maps to None; a null set throws on the foreach
            // below.
            Pos.Days result = Pos.Days.None;
            foreach (var day in src)
            {
                // Each DayOfWeek name is parsed as the Pos.Days member of the same name, and that
                // member's byte value is added. If no such member exists, Enum.Parse throws.
                // Adding acts like a flag OR only when each member is a distinct bit, and the
                // HashSet ensures no day is counted twice. For example, if Monday were 2 and
                // Wednesday 8, {Monday, Wednesday} would give 10.
                result = result + (byte)Enum.Parse(typeof(Pos.Days), day.ToString());
            }

            return result;
        }

        /// <summary>
        /// Converts a TimeSpan to a DateTime.
        /// </summary>
        /// <param name="src">Source time value.</param>
        /// <returns>The DateTime that represents the TimeSpan if src is not null, else DateTime.MinValue.</returns>
        private DateTime ConvertTimeSpan(TimeSpan? src)
        {
            // A null time maps to DateTime.MinValue, the same value as a zero span, so the two
            // cannot be told apart afterwards.
            DateTime result = DateTime.MinValue;
            if (src.HasValue)
            {
                // MinValue is already at midnight, so taking .Date leaves it unchanged. The result
                // is the earliest DateTime plus the span, so 9h30m gives 09:30 on that first day.
                // A span of 24 hours or more rolls into later days, and a negative span throws
                // ArgumentOutOfRangeException.
                DateTime baseDate = DateTime.MinValue;
                baseDate = baseDate.Date;
                return baseDate.Add(src.Value);
            }

            return result;
        }

        /// <summary>
        /// Maps DTOs to entities.
        /// </summary>
        /// <param name="logger">Logger for reporting failures in the profile.</param>
        private void CreateMap(ILogger logger)
        {
            // Employee
            this.CreateMap<Syrator.InStoreFrontendService.Contracts.EmployeeData.Employee, Pos.Employee>()
                .ForMember(dst => dst.CardNumber, opt => opt.ResolveUsing((src, dst) =>
                {
                    // Convert from base-64 string as we don't directly
                    // support saving a binary.
                    if (string.IsNullOrWhiteSpace(src?.CardNumber))
                    {
                        // A null source, or a null or whitespace card number, maps to null without
                        // attempting to decode.
                        return null;
                    }

                    try
                    {
                        // Convert.FromBase64String throws FormatException on malformed input; the
                        // catch turns that into a logged error and a null card number.
                        return Convert.FromBase64String(src.CardNumber);
                    }
                    catch (Exception)
                    {
                        // src is known to be non-null here because the guard above returned for a
                        // null source, so src.Id is safe to log alongside the failure.
                        logger.LogError("Failed to convert CardNumber for employee id {employeeId}.", src.Id);
                        return null;
                    }
                }))
                .ForMember(dst => dst.EntityId, opt => opt.Ignore())
                .ForMember(dst => dst.Exempt, opt => opt.Ignore())
                .ForMember(dst => dst.LastUpdated, opt => opt.MapFrom(src => src.LastUpdated.UtcDateTime))
                .ForMember(dst => dst.FingerprintData, opt => opt.ResolveUsing(src =>
                {
                    // The default is returned only when there is neither fingerprint data nor a
                    // consent date. A consent date on its own still produces an object, with Data
                    // left null.
                    if (src?.FingerprintData == null && (src == null || !src.FingerprintConsentDate.HasValue))
                    {
                        return default(Pos.FingerprintData);
                    }

                    var data = new Pos.FingerprintData();

                    try
                    {
                        // An empty string maps to null Data. On malformed base-64, the error is
                        // logged and Data keeps whatever value the new object started with, while
                        // the consent date below is still copied.
                        data.Data = string.IsNullOrEmpty(src.FingerprintData) ? null : Convert.FromBase64String(src.FingerprintData);
                    }
                    catch (Exception)
                    {
                        logger.LogError("Failed to convert FingerprintData for employee id {employeeId}.", src.Id);
                    }

                    // The consent date is copied after the decode attempt, so it survives even
                    // when the fingerprint bytes fail to convert.
                    data.ConsentDate = src.FingerprintConsentDate;

                    return data;
                }))
                .ForMember(dst => dst.IsLocked, opt => opt.Ignore())
                .ForMember(dst => dst.IsOverridden, opt => opt.Ignore())
                .ForMember(dst => dst.Name, opt => opt.Ignore())
                .ForMember(dst => dst.Options, opt => opt.Ignore())
                .ForMember(dst => dst.Pin, opt => opt.ResolveUsing(src =>
                {
                    // The PIN follows the card-number pattern: blank means null, and a failed
                    // decode is logged and also gives null.
                    if (string.IsNullOrWhiteSpace(src?.Pin))
                    {
                        return null;
                    }

                    try
                    {
                        return Convert.FromBase64String(src.Pin);
                    }
                    catch (Exception)
                    {
                        logger.LogError("Failed to convert Pin for employee id {employeeId}.", src.Id);
                        return null;
                    }
                }))
                .ForMember(dst => dst.PinSalt, opt => opt.ResolveUsing(src =>
                {
                    // The PIN salt is decoded on its own, so a PIN can convert while its salt
                    // fails, or the reverse, leaving one of the pair null.
                    if (string.IsNullOrWhiteSpace(src?.PinSalt))
                    {
                        return null;
                    }

                    try
                    {
                        return Convert.FromBase64String(src.PinSalt);
                    }
                    catch (Exception)
                    {
                        logger.LogError("Failed to convert PinSalt for employee id {employeeId}.", src.Id);
                        return null;
                    }
                }))
                .ForMember(dst => dst.Salaried, opt => opt.Ignore())
                .ForMember(dst => dst.ValidLocations, opt => opt.ResolveUsing(src =>
                {
                    // A null ValidLocations throws here. An empty set yields an empty
                    // Pos.EmployeeLocations.
                    if (src.ValidLocations.Count == 0)
                    {
                        return new Pos.EmployeeLocations();
                    }

                    // Unlike the Guid-to-EmployeeLocation map below, which ignores Id, this sets
                    // each location's Id to the employee's Id and its LocationId to the Guid. The
                    // result is a lazy sequence that AutoMapper converts to the destination
                    // member.
                    return src.ValidLocations.Select(i => new Pos.EmployeeLocation { Id = src.Id, LocationId = i });
                }));

            this.CreateMap<IEnumerable<Syrator.InStoreFrontendService.Contracts.EmployeeData.Employee>, Pos.Employees>()
                .ConstructUsing((source, context) =>
                {
                    // Building the collection in ConstructUsing lets each element go through the
                    // single-employee map above, including all its base-64 handling.
                    var employees = new Pos.Employees();
                    foreach (var item in source)
                    {
                        // Each mapped employee is added under its contract Id, so lookups in
                        // Pos.Employees use the same identifiers as the source data.
                        employees.Add(item.Id, context.Mapper.Map<Pos.Employee>(item));
                    }

                    return employees;
                });

            // EmployeeJobs
            this.CreateMap<IEnumerable<EmployeeJob>, Pos.EmployeeJobs>()
                .ForMember(dst => dst.Capacity, opt => opt.Ignore())
                .ConstructUsing((source, context) =>
                {
                    // Employee jobs are added in source order without a key, unlike the keyed
                    // employee, job, permission and security-level collections.
                    var employeeJobs = new Pos.EmployeeJobs();
                    foreach (var employeeJob in source)
                    {
                        // Each element is mapped to Pos.EmployeeJob through context.Mapper, so
                        // that conversion comes from whatever EmployeeJob map the mapper
                        // configuration holds.
                        employeeJobs.Add(context.Mapper.Map<Pos.EmployeeJob>(employeeJob));
                    }

                    return employeeJobs;
                });

            // EmployeeLocation
            this.CreateMap<Guid, Pos.EmployeeLocation>()
                .ForMember(dst => dst.Id, opt => opt.Ignore())
                .ForMember(dst => dst.LocationId, opt => opt.MapFrom(src => src));

            // EmployeeLocations
            this.CreateMap<HashSet<Guid>, Pos.EmployeeLocations>()
                .ForMember(dst => dst.Capacity, opt => opt.Ignore())
                .ConstructUsing((source, context) =>
                {
                    // Each Guid in the set becomes one EmployeeLocation through the Guid map
                    // above.
                    var employeeLocations = new Pos.EmployeeLocations();
                    foreach (var employeeLocation in source)
                    {
                        // Because the Guid map ignores Id, locations mapped this way carry only a
                        // LocationId, with Id left at its default.
                        employeeLocations.Add(context.Mapper.Map<Pos.EmployeeLocation>(employeeLocation));
                    }

                    return employeeLocations;
                });

            // Job
            this.CreateMap<Syrator.InStoreFrontendService.Contracts.EmployeeData.Job, Pos.Job>()
                .ForMember(dst => dst.EntityId, opt => opt.Ignore())
                .ForMember(dst => dst.IsLocked, opt => opt.Ignore())
                .ForMember(dst => dst.IsOverridden, opt => opt.Ignore())
                .ForMember(dst => dst.ShiftBreakTypeIds, opt => opt.MapFrom(src => src.ShiftBreakTypes));

            // Jobs
            this.CreateMap<IEnumerable<Syrator.InStoreFrontendService.Contracts.EmployeeData.Job>, Pos.Jobs>()
                .ConstructUsing((source, context) =>
                {
                    // Each job goes through the Job map, where ShiftBreakTypes feeds
                    // ShiftBreakTypeIds.
                    var jobs = new Pos.Jobs();
                    foreach (var job in source)
                    {
                        // Jobs are keyed by their contract Id.
                        jobs.Add(job.Id, context.Mapper.Map<Pos.Job>(job));
                    }

                    return jobs;
                });

            // DefaultScreenScheduleItem
            this.CreateMap<DefaultScreenScheduleItem, Pos.DefaultScreenScheduleItem>()
                .ForMember(dst => dst.DaysAvailable, opt => opt.MapFrom(src => this.ConvertDays(src.DaysAvailable)))
                .ForMember(dst => dst.EntityId, opt => opt.Ignore())
                .ForMember(dst => dst.Id, opt => opt.Ignore())
                .ForMember(dst => dst.IsDeleted, opt => opt.Ignore())
                .ForMember(dst => dst.IsLocked, opt => opt.Ignore())
                .ForMember(dst => dst.IsOverridden, opt => opt.Ignore())
                .ForMember(dst => dst.Name, opt => opt.Ignore())
                .ForMember(dst => dst.StartTime, opt => opt.MapFrom(src => this.ConvertTimeSpan(src.StartTime)));

            // JobMenu
            this.CreateMap<JobMenu, Pos.JobMenu>()
                .ForMember(dst => dst.EntityId, opt => opt.Ignore())
                .ForMember(dst => dst.Days, opt => opt.MapFrom(src => this.ConvertDays(src.Days)))
                .ForMember(dst => dst.StartTime, opt => opt.MapFrom(src => this.ConvertTimeSpan(src.StartTime)))
                .ForMember(dst => dst.Sunday, opt => opt.Ignore())
                .ForMember(dst => dst.Monday, opt => opt.Ignore())
                .ForMember(dst => dst.Tuesday, opt => opt.Ignore())
                .ForMember(dst => dst.Wednesday, opt => opt.Ignore())
                .ForMember(dst => dst.Thursday, opt => opt.Ignore())
                .ForMember(dst => dst.Friday, opt => opt.Ignore())
                .ForMember(dst => dst.Saturday, opt => opt.Ignore())
                .ForMember(dst => dst.Id, opt => opt.Ignore())
                .ForMember(dst => dst.IsDeleted, opt => opt.Ignore())
                .ForMember(dst => dst.IsLocked, opt => opt.Ignore())
                .ForMember(dst => dst.IsOverridden, opt => opt.Ignore())
                .ForMember(dst => dst.Name, opt => opt.Ignore());

            // Permission
            this.CreateMap<Permission, Pos.Permission>()
                .ForMember(dst => dst.EntityId, opt => opt.Ignore())
                .ForMember(dst => dst.IsLocked, opt => opt.Ignore())
                .ForMember(dst => dst.IsOverridden, opt => opt.Ignore());

            // Permissions
            this.CreateMap<IEnumerable<Permission>, Pos.Permissions>()
                .ConstructUsing((source, context) =>
                {
                    // Permissions follow the same keyed-collection pattern as jobs.
                    var permissions = new Pos.Permissions();
                    foreach (var permission in source)
                    {
                        // Each permission is mapped individually and added under its Id.
                        permissions.Add(permission.Id, context.Mapper.Map<Pos.Permission>(permission));
                    }

                    return permissions;
                });

            // SecurityLevel
            this.CreateMap<SecurityLevel, Pos.SecurityLevel>()
                .ForMember(dst => dst.EntityId, opt => opt.Ignore())
                .ForMember(dst => dst.IsLocked, opt => opt.Ignore())
                .ForMember(dst => dst.IsOverridden, opt => opt.Ignore());

            // SecurityLevels
            this.CreateMap<IEnumerable<SecurityLevel>, Pos.SecurityLevels>()
                .ConstructUsing((source, context) =>
                {
                    // Security levels are built the same way as permissions.
                    var securityLevels = new Pos.SecurityLevels();
                    foreach (var securityLevel in source)
                    {
                        // Each security level is mapped individually and keyed by its Id.
                        securityLevels.Add(securityLevel.Id, context.Mapper.Map<Pos.SecurityLevel>(securityLevel));
                    }

                    return securityLevels;
                });
        }
    }
}
