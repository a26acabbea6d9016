/*
 * Converts POS state objects into InStoreDataMesh contract objects through one AutoMapper
 * instance, which the constructor builds from the profiles found in the class's assembly. Cash
 * drawers, employees and items arrive as dictionaries: each value is mapped, and its dictionary
 * key is then written into the result's Id. Parties and tills go through a shared LINQ helper, and
 * permission overrides are mapped in an explicit loop. Every method returns a new list in the
 * input's enumeration order, so an empty input gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using SyratorInStoreDataMeshContracts = Syrator.InStoreDataMesh.Contracts;
using PosState = Pos.State;

namespace Pos.Register.DataLake
{
  /// <summary>
  /// Represents a component that maps data between different data types used in the InStoreDataMesh service.
  ///<br/>Uses the AutoMapper library to perform mapping between source and destination objects.
  /// </summary>
  public partial class InStoreDataMapper : IInStoreDataMapper
  {
    #region Class members

    /// <summary>
    /// Built once in the constructor and reused by every Map call, since this class never reassigns
    /// it.
    /// </summary>
    private readonly IMapper _mapper;

    #endregion Class members

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="InStoreDataMapper"/> class.
    /// </summary>
    public InStoreDataMapper()
    {
      MapperConfiguration mapperConfiguration = new MapperConfiguration(cfg =>
      {
        // GetType() returns the runtime type, so the profiles come from the assembly declaring the
        // actual instance's class; this is how profiles such as CashDrawerProfile are registered.
        cfg.AddProfiles(new[] { GetType().Assembly });
      });

      // Only the mapper is kept; the configuration object is not stored after this point.
      _mapper = mapperConfiguration.CreateMapper();
    }

    #endregion Constructors

    #region Functions

    /// <inheritdoc/>
    public List<SyratorInStoreDataMeshContracts.CashDrawer> MapCashDrawers(IDictionary<int, PosState.CashDrawerState> cashDrawers)
    {
      List<SyratorInStoreDataMeshContracts.CashDrawer> mappedCashDrawers = new List<SyratorInStoreDataMeshContracts.CashDrawer>();
      foreach (KeyValuePair<int, PosState.CashDrawerState> kv in cashDrawers)
      {
        // CashDrawerProfile ignores Id, so the mapped object has no Id until the next line copies
        // the dictionary key into it; for example, key 3 gives Id 3.
        var cashDrawer = _mapper.Map<SyratorInStoreDataMeshContracts.CashDrawer>(kv.Value);
        cashDrawer.Id = kv.Key;
        mappedCashDrawers.Add(cashDrawer);
      }
      return mappedCashDrawers;
    }

    /// <inheritdoc/>
    public List<SyratorInStoreDataMeshContracts.Employee> MapEmployees(IDictionary<int, PosState.EmployeeState> employees)
    {
      List<SyratorInStoreDataMeshContracts.Employee> mappedEmployees = new List<SyratorInStoreDataMeshContracts.Employee>();
      foreach (KeyValuePair<int, PosState.EmployeeState> kv in employees)
      {
        // Same pattern as cash drawers: map the value, then take Id from the key, so the key is
        // the only source of the contract Id.
        var employee = _mapper.Map<SyratorInStoreDataMeshContracts.Employee>(kv.Value);
        employee.Id = kv.Key;
        mappedEmployees.Add(employee);
      }
      return mappedEmployees;
    }

    /// <inheritdoc/>
    public List<SyratorInStoreDataMeshContracts.Item> MapItems(IDictionary<int, PosState.ItemState> items)
    {
      List<SyratorInStoreDataMeshContracts.Item> mappedItems = new List<SyratorInStoreDataMeshContracts.Item>();
      foreach (KeyValuePair<int, PosState.ItemState> kv in items)
      {
        // Each item value is mapped on its own, and the loop then overwrites Id with the key.
        var item = _mapper.Map<SyratorInStoreDataMeshContracts.Item>(kv.Value);
        item.Id = kv.Key;
        mappedItems.Add(item);
      }
      return mappedItems;
    }

    /// <inheritdoc/>
    public List<SyratorInStoreDataMeshContracts.Party> MapParties(IEnumerable<PosState.Party> parties)
    {
      return MapCollection<PosState.Party, SyratorInStoreDataMeshContracts.Party>(parties);
    }

    /// <inheritdoc/>
    public List<SyratorInStoreDataMeshContracts.PermissionOverride> MapPermissionOverrides(IEnumerable<PosState.PermissionOverride> permissionOverrides)
    {
      var mappedPermissionOverrides = new List<SyratorInStoreDataMeshContracts.PermissionOverride>();

      foreach (var permissionOverride in permissionOverrides)
      {
        // Maps each override one at a time; the result matches what MapCollection would produce.
        SyratorInStoreDataMeshContracts.PermissionOverride mappedPermissionOverride = _mapper.Map<SyratorInStoreDataMeshContracts.PermissionOverride>(permissionOverride);
        mappedPermissionOverrides.Add(mappedPermissionOverride);
      }

      return mappedPermissionOverrides;
    }

    /// <inheritdoc/>
    public List<SyratorInStoreDataMeshContracts.Till> MapTills(IEnumerable<PosState.Till> tills)
    {
      return MapCollection<PosState.Till, SyratorInStoreDataMeshContracts.Till>(tills);
    }

    /// <summary>
    /// Maps a collection into another collection.
    /// </summary>
    /// <typeparam name="TIn">Type of mapping source.</typeparam>
    /// <typeparam name="TOut">Type of mapping destination.</typeparam>
    /// <param name="source">Mapping source.</param>
    /// <returns>Collection of mapped data.</returns>
    private List<TOut> MapCollection<TIn, TOut>(IEnumerable<TIn> source)
    {
      // Select is lazy, and ToList forces it here, so each element is mapped exactly once, in
      // order, during this call; a null source makes Select throw ArgumentNullException.
      return source.Select(i => _mapper.Map<TOut>(i)).ToList();
    }

    #endregion Methods
  }
}
