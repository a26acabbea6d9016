/*
 * Upgrades a settings changeset in place, from the version it was saved with to the current
 * version, by running a chain of per-version converters over its item tree.
 * ChangesetConversionManager picks one converter for each version step it has an entry for, and
 * the converters shown hand a list of ChangesetConversion rules to ChangesetConverter. That
 * converter walks the items depth first and builds a "$/..." path from the names of enclosing
 * target items. It runs each rule whose Path equals that path, and the rules rename nodes or
 * properties, drop properties, reformat dates and times, derive ids or rewrite button behaviours.
 * The changeset's version number is raised only after the whole chain has run without throwing.
 */
namespace Pos.Settings.Changes.Conversion
{
    using ButtonBehavior = Pos.ButtonBehavior;
    using GLExportOtherAccountType = Pos.GLExportOtherAccountType;

    using Syrator.Collections.Generic;
    using Syrator.Settings.Common;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    /// <summary>
    /// Base for rules that rewrite one button behaviour on panel controls, both where it is a
    /// control's own Behavior property and where it appears as a record inside ExecuteMacro
    /// parameters; subclasses supply the rewrite itself in ProcessBehavior.
    /// </summary>
    internal abstract class ButtonBehaviorConversion : ChangesetConversion
    {
        private readonly ButtonBehavior _behavior;
        /// <summary>
        /// The behaviour name as text, used as a cheap substring test on macro XML before paying
        /// for a parse.
        /// </summary>
        private readonly string _behaviorText;

        /// <summary>
        /// The path is fixed, so the rule only runs for items found directly under a Controls
        /// target inside a Panels target.
        /// </summary>
        protected ButtonBehaviorConversion(ButtonBehavior behavior)
            : base("$/Panels/Controls")
        {
            _behavior = behavior;

            // ReSharper disable once AssignNullToNotNullAttribute
            _behaviorText = behavior.ToString();
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            // Target items are skipped; only New, Edit and Delete items are read for properties
            // below.
            if (item.Type == ItemType.Target)
                return;

            // Every non-target item reaching this point is treated as a PropertiedItem.
            var itemCopy = item as PropertiedItem;
            Property behaviorProperty = null;
            Property parametersProperty = null;
            // If a name occurs more than once, the last matching property is the one used.
            foreach (var i in itemCopy.Properties)
            {
                if (i.Name == "Behavior")
                    behaviorProperty = i;
                else if (i.Name == "BehaviorParameters")
                    parametersProperty = i;
            }

            // Three cases follow: the control's behaviour is the one this rule handles; the
            // control runs a macro whose records may use it; or the item carries no Behavior
            // property but may still carry macro parameters.
            if (behaviorProperty != null)
            {
                if (behaviorProperty.Value == _behavior.ToString())
                {
                    var behavior = _behavior;
                    // A missing BehaviorParameters property reaches the subclass as null, so
                    // ProcessBehavior must accept null parameters.
                    var parameters = parametersProperty == null ? null : parametersProperty.Value;

                    // Both values are passed by ref, so the subclass can replace the behaviour,
                    // its parameters, or both.
                    ProcessBehavior(ref behavior, ref parameters);

                    behaviorProperty.Value = behavior.ToString();
                    // A null or empty result means the behaviour takes no parameters, so an
                    // existing property is removed rather than left holding an empty value; a
                    // non-empty result is added when absent and overwritten when present.
                    if (string.IsNullOrEmpty(parameters))
                    {
                        if (parametersProperty != null)
                            itemCopy.Properties.Remove(parametersProperty);
                    }
                    else
                    {
                        if (parametersProperty == null)
                        {
                            parametersProperty = new Property("BehaviorParameters", parameters);
                            itemCopy.Properties.Add(parametersProperty);
                        }
                        else
                        {
                            parametersProperty.Value = parameters;
                        }
                    }
                }
                else if (behaviorProperty.Value == ButtonBehavior.ExecuteMacro.ToString())
                {
                    // The control runs a macro, so this rule's behaviour may sit inside the
                    // macro's records instead of on the control itself.
                    if (parametersProperty != null)
                    {
                        // Empty parameters hold no records, so the XML is not parsed.
                        if (!string.IsNullOrEmpty(parametersProperty.Value))
                            ProcessExecuteMacro(parametersProperty);
                    }
                }
            }
            else // typically happens when ExecuteMacro is processed and no change to macro parameters
            {
                // Without a Behavior property, the parameters are only inspected when their text
                // starts with "ExecuteMacro"; any other parameters are left untouched.
                if (parametersProperty != null)
                {
                    if (!string.IsNullOrEmpty(parametersProperty.Value))
                    {
                        if (parametersProperty.Value.StartsWith("ExecuteMacro"))
                            ProcessExecuteMacro(parametersProperty);
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites each macro record that uses this rule's behaviour, then serialises all records
        /// back into the property.
        /// </summary>
        private void ProcessExecuteMacro(Property parametersProperty)
        {
            // The substring test skips the XML round trip when the text cannot contain a matching
            // record. A match found only in other text still parses the XML and rewrites the
            // property from the parsed records.
            if (parametersProperty.Value.Contains(_behaviorText))
            {
                var parameters = ExecuteMacroParameters.FromXml(parametersProperty.Value);
                foreach (var record in parameters.Records)
                {
                    if (record.ButtonBehavior == _behavior)
                    {
                        var behavior = record.ButtonBehavior;
                        var executeMacroParameters = record.ButtonParameters;

                        ProcessBehavior(ref behavior, ref executeMacroParameters);

                        // Records are changed in place, so the single ToXml call below captures
                        // every rewritten record at once.
                        record.ButtonBehavior = behavior;
                        record.ButtonParameters = executeMacroParameters;
                    }
                }

                parametersProperty.Value = parameters.ToXml();
            }
        }

        /// <summary>
        /// Receives the current behaviour and its parameters, which are null when absent, and
        /// writes back the replacements. On a control, returning null or empty parameters removes
        /// the BehaviorParameters property; in a macro record the returned value is stored as is.
        /// </summary>
        protected abstract void ProcessBehavior(ref ButtonBehavior behavior, ref string parameters);
    }

    /// <summary>
    /// Version 2 to 3 step: renames the chit tag node and properties, turns the chit double-height
    /// flag into a text size, and drops the chit type.
    /// </summary>
    internal class From2To3Converter : IChangesetConverter
    {
        /// <summary>
        /// Rules for one item run in list order, so the two value conversions keyed on
        /// DoubleHeightText run while the property still has that name, before the rename to
        /// TextSize. The NodeNameConversion at "$" renames a top-level ChitTags target, because
        /// targets are matched at their parent's path.
        /// </summary>
        private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>
        {
            new NodeNameConversion("$", "ChitTags", "KeyIngredientSummaries"),
            new PropertyNameConversion("$/ChitTags", "Tag", "DisplayText"),
            new PropertyNameConversion("$/Printers", "ChitTagPlacement", "KeyIngredientSummaryPlacement"),

            new PropertyNameConversion("$/Options/Printing/Chit", "PrintStyle", "ModifierPrintStyle"),
            new PropertyValueConversion("$/Options/Printing/Chit", "DoubleHeightText", "True", "DoubleHeight"),
            new PropertyValueConversion("$/Options/Printing/Chit", "DoubleHeightText", "False", "Normal"),
            new PropertyNameConversion("$/Options/Printing/Chit", "DoubleHeightText", "TextSize"),
            new IgnoredPropertyConversion("$/Options/Printing/Chit", "ChitType"),
        };

        public void Execute(Changeset changeset, ILocationSettings settings)
        {
            // A new converter per call keeps the path stack and context from carrying over between
            // changesets, while the rule list itself is shared.
            var converter = new ChangesetConverter(changeset, _conversions);
            converter.Execute();
        }
    }

    /// <summary>
    /// Gives loyalty account range items an Id derived from their Bottom and Top values; delete
    /// items are rewritten to carry only that Id.
    /// </summary>
    internal class AccountRangeIdConversion : ChangesetConversion
    {
        public AccountRangeIdConversion(string path)
            : base(path)
        {
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            // Target items have no Bottom or Top to read.
            if (item.Type == ItemType.Target)
                return;

            var itemCopy = item as PropertiedItem;

            Property bottomProperty = null;
            Property topProperty = null;
            foreach (var i in (itemCopy).Properties)
            {
                if (i.Name == "Bottom")
                    bottomProperty = i;
                else if (i.Name == "Top")
                    topProperty = i;
            }

            // Both bounds are required, because the id may come from either one; a missing bound
            // stops the whole conversion.
            if (bottomProperty == null || topProperty == null)
                throw new InvalidOperationException("Bottom and top properties not found");

            // long.Parse throws on empty or non-numeric text, which also stops the conversion.
            var id = GetId(long.Parse(bottomProperty.Value), long.Parse(topProperty.Value)).ToString();
            // A delete keeps only its key, so Bottom is renamed to Id and takes the id value while
            // Top is dropped. New and Edit items keep both bounds and gain a separate Id property.
            if (item.Type == ItemType.Delete)
            {
                itemCopy.Properties.Remove(topProperty);
                bottomProperty.Name = "Id";
                bottomProperty.Value = id;
            }
            else
            {
                var prop = new Property("Id", id);
                itemCopy.Properties.Add(prop);
            }
        }

        /// <summary>
        /// Picks a 32-bit id from the range: bottom when it is positive, otherwise top. A value
        /// above int.MaxValue is folded by OR-ing its high and low 32-bit halves. Examples: bottom
        /// 0x200000001 gives 2 | 1 = 3, bottom 42 gives 42, and bottom 0 with top 500 gives 500.
        /// </summary>
        internal static int GetId(long bottom, long top)
        {
            int id;
            if (bottom > int.MaxValue)
            {
                // Operator precedence makes this (bottom >> 32) | (bottom & 0xffffffff); the cast
                // keeps the low 32 bits, so a folded result of 0x80000000 or more comes out
                // negative.
                id = (int)(bottom >> 32 | bottom & 0xffffffff);
            }
            else if (bottom > 0)
            {
                id = (int)bottom;
            }
            else if (top > int.MaxValue)
            {
                id = (int)(top >> 32 | top & 0xffffffff);
            }
            else
            {
                id = (int)top;
            }
            return id;
        }
    }

    internal static class ChangesetConversionHelper
    {
        internal const char PathRoot = '$';
        internal const char PathSeperator = '/';

        /// <summary>
        /// Joins two path parts with one separator, so "$/" and "/Panels" give "$/Panels". When one
        /// side is null or empty the other is returned unchanged, and when both are empty path1 is
        /// returned.
        /// </summary>
        internal static string CombinePath(string path1, string path2)
        {
            if (string.IsNullOrEmpty(path2))
                return path1;

            if (string.IsNullOrEmpty(path1))
                return path2;

            // TrimEnd and TrimStart remove every separator repeated at the joint, not only one.
            path1 = path1.TrimEnd(PathSeperator);
            path2 = path2.TrimStart(PathSeperator);
            return path1 + PathSeperator + path2;
        }
    }

    /// <summary>
    /// Applies path-matched rules to one changeset. The path stack and context are shared across
    /// the whole recursive walk and change as it moves, so one instance handles one walk at a time.
    /// </summary>
    public class ChangesetConverter
    {
        /// <summary>
        /// Starts at "$" and holds the names of the enclosing target items.
        /// </summary>
        private ChangesetPath _changesetPath = new ChangesetPath();
        private readonly Changeset _changeset;
        private readonly List<ChangesetConversion> _conversions;
        /// <summary>
        /// While rules run, the context's Items list holds the item being converted and its
        /// ancestors, in the order they were entered.
        /// </summary>
        private readonly ChangesetConverterContext _context = new ChangesetConverterContext();

        public ChangesetConverter(Changeset changeset, List<ChangesetConversion> conversions)
        {
            _changeset = changeset;
            _conversions = conversions;
        }

        public void Execute()
        {
            ProcessItems(_changeset.Items);
        }

        /// <summary>
        /// Children are converted before their parent, so a rule on a parent sees already converted
        /// children. Children that a rule adds to the parent are not walked in this pass.
        /// </summary>
        private void ProcessItem(Item item)
        {
            bool doConversion = false;
            bool isTarget = false;

            Items subItems = null;
            switch (item.Type)
            {
                case ItemType.Delete:
                    // A delete with no properties has nothing to convert; Delete items leave
                    // subItems null and have no children to walk.
                    doConversion = ((PropertiedItem)item).Properties.Count > 0;
                    break;

                case ItemType.New:
                case ItemType.Edit:
                    var parentItem = (ParentItem)item;
                    subItems = parentItem.Children;

                    // Children of New and Edit items are always walked, but the item's own rules
                    // run only when it has properties.
                    doConversion = parentItem.Properties.Count > 0;
                    break;

                case ItemType.Target:
                    var targetItem = (TargetItem)item;
                    subItems = targetItem.Children;

                    // The target's name is on the path only while its children are walked.
                    _changesetPath.PushEntry(targetItem.Name);
                    isTarget = true;

                    // Targets are always offered to the rules, so renames apply even to targets
                    // with no children.
                    doConversion = true;
                    break;

                default:
                    throw new NotSupportedException();
            }

            if (!subItems.IsNullOrEmpty())
                ProcessItems(subItems);

            // Popping before the rules run means a target is matched at its parent's path. A
            // Controls target inside Panels is seen at "$/Panels", while its children are seen at
            // "$/Panels/Controls".
            if (isTarget)
                _changesetPath.PopEntry();

            if (doConversion)
            {
                foreach (var conversion in _conversions)
                {
                    // Paths must match exactly. A rule with a null Path never matches, since the
                    // tracked path always begins with "$".
                    if (conversion.Path == _changesetPath.Path)
                        conversion.Execute(item, _context);
                }
            }
        }

        /// <summary>
        /// The index loop reads items.Count on each pass, so items appended to this same list
        /// during conversion are also visited.
        /// </summary>
        private void ProcessItems(Items items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];

                // Adding before and removing after keeps the context list equal to the current
                // chain of ancestors.
                _context.Items.Add(item);
                ProcessItem(item);
                _context.Items.Remove(item);
            }
        }

        /// <summary>
        /// Stores target names as a stack with "$" at the bottom and caches their joined form in
        /// Path after every push or pop.
        /// </summary>
        private class ChangesetPath
        {
            private readonly Stack<string> _stack = new Stack<string>();

            public string Path { get; set; }

            internal ChangesetPath()
            {
                PushEntry("$");
            }

            internal void PopEntry()
            {
                // The root "$" entry can never be popped, so an unbalanced pop throws instead of
                // emptying the stack.
                if (_stack.Count == 1)
                    throw new InvalidOperationException();

                _stack.Pop();

                UpdatePath();
            }

            internal void PushEntry(string entry)
            {
                _stack.Push(entry);

                UpdatePath();
            }

            private void UpdatePath()
            {
                // A Stack enumerates from the top, so Last() returns the bottom "$" and Reverse()
                // runs from root to top. After pushing "Panels" and then "Controls",
                // Reverse().Skip(1) yields Panels and Controls, and Path becomes
                // "$/Panels/Controls".
                var path = _stack.Last();
                if (_stack.Count > 1)
                {
                    foreach (var entry in _stack.Reverse().Skip(1))
                    {
                        path = ChangesetConversionHelper.CombinePath(path, entry);
                    }
                }

                Path = path;
            }
        }
    }

    /// <summary>
    /// Runs several version steps in sequence on the same changeset, so each converter sees the
    /// output of the one before.
    /// </summary>
    internal class ChangesetConverterChain : IChangesetConverter
    {
        private readonly List<IChangesetConverter> _converters = new List<IChangesetConverter>();

        internal ChangesetConverterChain(List<IChangesetConverter> converters)
        {
            // The caller's list replaces the empty list from the field initializer, and its order
            // sets the order in which the steps run.
            _converters = converters;
        }

        public void Execute(Changeset changeset, ILocationSettings settings)
        {
            foreach (var converter in _converters)
            {
                converter.Execute(changeset, settings);
            }
        }
    }

    public static class ChangesetConversionManager
    {
        /// <summary>
        /// While this is false, the pre-release branches in Convert never run.
        /// </summary>
        private static readonly bool PreReleaseMode = false;

        /// <summary>
        /// Keys are the versions each converter upgrades from. A version with no key has no step
        /// and is skipped when a chain is built.
        /// </summary>
        private static readonly Dictionary<int, IChangesetConverter> _converters = new Dictionary<int, IChangesetConverter>
                                                                                         {
                                                                                             { 1, new From1To2Converter() },
                                                                                             { 2, new From2To3Converter() },
                                                                                             { 3, new V4.From3To4Converter() },
                                                                                             { 4, new V5.From4To5Converter() },
                                                                                             { 5, new V6.From5To6Converter() },
                                                                                             { 7, new V8.From7To8Converter() },
                                                                                             { 8, new V9.From8To9Converter() },
                                                                                             { 9, new V10.From9To10Converter() },
                                                                                             { 10, new V11.From10To11Converter() },
                                                                                             { 12, new V13.From12To13Converter() },
                                                                                             { 13, new V14.From13To14Converter() },
                                                                                             { 14, new V15.From14To15Converter() },
                                                                                             { 15, new V16.From15To16Converter() },
                                                                                             { 16, new V17.From16To17Converter() },
                                                                                             { 17, new V18.From17To18Converter() },
                                                                                             { 18, new V19.From18To19Converter() },
                                                                                             { 19, new V20.From19To20Converter() },
                                                                                             { 20, new V21.From20To21Converter() },
                                                                                             { 21, new V22.From21To22Converter() },
                                                                                             { 22, new V23.From22To23Converter() },
                                                                                             { 23, new V24.From23To24Converter() },
                                                                                             { 27, new V28.From27To28Converter() },
                                                                                         };

        public static int LatestConverterVersion { get { return _converters.Last().Key; } }

        /// <summary>
        /// Collects, in ascending order, the converters for every version from fromVersion up to
        /// toVersion - 1 that has an entry. For example, going from 22 to 28 finds 22, 23 and 27
        /// and skips 24 to 26, giving a chain of three. One match is returned directly, and no
        /// match gives an empty chain that does nothing.
        /// </summary>
        private static IChangesetConverter CreateConverter(
            int fromVersion,
            int toVersion)
        {
            var converters = new List<IChangesetConverter>();
            for (; fromVersion < toVersion; fromVersion++)
            {
                IChangesetConverter converter;
                if (_converters.TryGetValue(fromVersion, out converter))
                    converters.Add(converter);
            }

            return converters.Count == 1 ? converters[0] : new ChangesetConverterChain(converters);
        }

        /// <summary>
        /// Changesets already at or above the current version are left untouched.
        /// </summary>
        public static void Convert(Changeset changeset, ILocationSettings settings = null)
        {
            int changesetVersion = changeset.Version;
            const int currentVersion = 28;

            // When pre-release mode is on, a changeset already at the current version is run
            // through the last step again and keeps its version number.
            if (PreReleaseMode && changesetVersion == currentVersion)
                --changesetVersion;

            if (changesetVersion < currentVersion)
            {
                var converter = CreateConverter(changesetVersion, currentVersion);
                // settings may be null, since that is the default, and it is passed unchanged to
                // every step.
                converter.Execute(changeset, settings);

                // The version is raised only after every step has finished; if a step throws, the
                // changeset keeps its old version.
                if (!PreReleaseMode)
                    changeset.Version = currentVersion;
            }
        }
    }

    /// <summary>
    /// Base for a single conversion rule. ChangesetConverter runs it only on items whose tracked
    /// path equals Path.
    /// </summary>
    [DebuggerDisplay("{Path}")]
    public abstract class ChangesetConversion
    {
        private string _path;

        protected ChangesetConversion(string path = null)
        {
            _path = path;
        }

        /// <summary>
        /// Path can be assigned only once, and only when the constructor left it null. A second
        /// assignment or a null value throws.
        /// </summary>
        public string Path
        {
            get { return _path; }
            set
            {
                if (_path != null)
                    throw new InvalidOperationException();

                if (value == null)
                    throw new ArgumentNullException();

                _path = value;
            }
        }

        public abstract void Execute(Item item, ChangesetConverterContext context);
    }

    /// <summary>
    /// Wraps a delegate that receives only the item and never the context. It runs on every item at
    /// the path, including targets and deletes, so the delegate must filter item types itself.
    /// </summary>
    public class CustomConversion : ChangesetConversion
    {
        private readonly Action<Item> _action;

        public CustomConversion(string path, Action<Item> action)
            : base(path)
        {
            _action = action;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _action.Invoke(item);
        }
    }

    /// <summary>
    /// Cuts a date-time property value down to its date part on New and Edit items.
    /// </summary>
    internal class DateTimeToDateConversion : ChangesetConversion
    {
        private readonly string _propertyName;

        internal DateTimeToDateConversion(string path, string propertyName)
            : base(path)
        {
            _propertyName = propertyName;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            if (item.Type != ItemType.Edit && item.Type != ItemType.New)
                return;

            // SingleOrDefault throws if more than one property has this name.
            var property = (item as PropertiedItem).Properties.SingleOrDefault(i => i.Name == _propertyName);
            if (property == null)
                return;

            if (string.IsNullOrEmpty(property.Value))
                return;

            // The format string is 14 characters long because its quote characters are counted, so
            // only values longer than 14 are parsed. A plain date such as "2020-01-02", at 10
            // characters, is left alone.
            if (property.Value.Length > "yyyy'-'MM'-'dd".Length)
            {
                // The K specifier accepts an offset, a Z or nothing. Taking DateTime from the
                // DateTimeOffset keeps the date as written, so "2019-05-04 23:30:00-05:00" becomes
                // "2019-05-04" whatever the offset.
                DateTime dt = DateTimeOffset.ParseExact(property.Value, "yyyy'-'MM'-'dd HH':'mm':'ssK", System.Globalization.DateTimeFormatInfo.InvariantInfo).DateTime;
                property.Value = dt.ToString("yyyy'-'MM'-'dd");
            }
        }
    }

    /// <summary>
    /// Cuts a date-time property value down to hours and minutes on New and Edit items.
    /// </summary>
    internal class DateTimeToTimeConversion : ChangesetConversion
    {
        private readonly string _propertyName;

        internal DateTimeToTimeConversion(string path, string propertyName)
            : base(path)
        {
            _propertyName = propertyName;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            if (item.Type != ItemType.Edit && item.Type != ItemType.New)
                return;

            var property = (item as PropertiedItem).Properties.SingleOrDefault(i => i.Name == _propertyName);
            if (property == null)
                return;

            if (string.IsNullOrEmpty(property.Value))
                return;

            // The format string here counts 13 characters, so "1900-01-01 14:30:00" (19
            // characters) becomes "14:30", while a value that is already "14:30" is left alone.
            if (property.Value.Length > "HH':'mm':'ssK".Length)
            {
                // Unlike the date rule, this parses straight into DateTime, which converts a value
                // that carries an offset or Z to the machine's local time, so the written hour can
                // change. Values without a suffix keep their hour.
                DateTime dt = DateTime.ParseExact(property.Value, "yyyy'-'MM'-'dd HH':'mm':'ssK", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                property.Value = dt.ToString("HH':'mm");
            }
        }
    }

    /// <summary>
    /// Version 1 to 2 step: trims date-times to dates or times, turns unique keys into ids, moves a
    /// job's menu into a Menus child, fixes property spellings and renames panel control properties
    /// and nodes.
    /// </summary>
    internal class From1To2Converter : IChangesetConverter
    {
        /// <summary>
        /// Several rules share a path and run in the listed order for each item. The Key rule
        /// stores the character code of the key's first character, so "A" becomes "65". The Type
        /// rule parses the enum name and stores its numeric value. NodeNameConversions at
        /// "$/Panels/Controls" rename targets nested inside a control.
        /// </summary>
        private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>
                                                                             {
                                                                                 new DateTimeToDateConversion("$/Employees", "BirthDate"),
                                                                                 new DateTimeToDateConversion("$/Employees", "HealthCardExpirationDate"),
                                                                                 new DateTimeToDateConversion("$/Employees", "HireDate"),
                                                                                 new IgnoredPropertyConversion("$/Employees", "Name"),
                                                                                 new DateTimeToDateConversion("$/Employees", "TerminationDate"),
                                                                                 new UniqueKeyToIdConversion("$/Employees/Jobs", "JobId"),
                                                                                 new IgnoredPropertyConversion("$/Items", "CreatedTime"),
                                                                                 new IgnoredPropertyConversion("$/Items", "LastEditedTime"),
                                                                                 new UniqueKeyToIdConversion("$/Items/BrandAllocations", "BrandId"),
                                                                                 new UniqueKeyToIdConversion("$/Items/ChildPrices", "ChildPriceId"),
                                                                                 new DateTimeToDateConversion("$/Items/DatesAvailable", "End"),
                                                                                 new DateTimeToDateConversion("$/Items/DatesAvailable", "Start"),
                                                                                 new UniqueKeyToIdConversion("$/Items/Ingredients", "ItemId"),
                                                                                 new UniqueKeyToIdConversion("$/Items/ModifierGroups", "ModifierGroupId"),
                                                                                 new CustomConversion("$/Jobs", ConvertJobMenuId),
                                                                                 new UniqueKeyToIdConversion("$/KitchenKeypads/KeyBehaviorMaps", "Key", i => string.IsNullOrEmpty(i) ? i : ((int)i[0]).ToString()), // convert String to int (ASCII value)
                                                                                 new AccountRangeIdConversion("$/LoyaltyCards/AccountRanges"),
                                                                                 new UniqueKeyToIdConversion("$/LoyaltyCards/Plans", "LoyaltyPlanId"),
                                                                                 new UniqueKeyToIdConversion("$/LoyaltyPlans/Emails", "EmailId"),
                                                                                 new UniqueKeyToIdConversion("$/Menus/Categories", "MenuCategoryId"),
                                                                                 new UniqueKeyToIdConversion("$/MenuCategories/Items", "MenuItemId"),
                                                                                 new UniqueKeyToIdConversion("$/MenuItems/ItemOptions", "ItemId"),
                                                                                 new UniqueKeyToIdConversion("$/MenuItems/ModifierGroups", "ModifierGroupId"),
                                                                                 new UniqueKeyToIdConversion("$/ModifierGroups/Items", "ItemId"),
                                                                                 new UniqueKeyToIdConversion("$/ModifierGroups/PriceTiers", "Count"),
                                                                                 new UniqueKeyToIdConversion("$/Options/Accounting/GLExport/Exports/Discounts", "DiscountId"),
                                                                                 new UniqueKeyToIdConversion("$/Options/Accounting/GLExport/Exports/Others", "Type", i => string.IsNullOrEmpty(i) ? i : ((int)Enum.Parse(typeof(GLExportOtherAccountType), i)).ToString("d")), // convert Enum to int
                                                                                 new UniqueKeyToIdConversion("$/Options/Accounting/GLExport/Exports/PettyAccounts", "PettyAccountId"),
                                                                                 new UniqueKeyToIdConversion("$/Options/Accounting/GLExport/Exports/Promotions", "PromotionId"),
                                                                                 new UniqueKeyToIdConversion("$/Options/Accounting/GLExport/Exports/RevenueCenters", "RevenueCenterId"),
                                                                                 new UniqueKeyToIdConversion("$/Options/Accounting/GLExport/Exports/Surcharges", "SurchargeId"),
                                                                                 new UniqueKeyToIdConversion("$/Options/Accounting/GLExport/Exports/Taxes", "TaxId"),
                                                                                 new UniqueKeyToIdConversion("$/Options/Accounting/GLExport/Exports/Tenders", "TenderId"),
                                                                                 new UniqueKeyToIdConversion("$/Options/Accounting/GLExport/Exports/TendersForEcommerce", "TenderId"),
                                                                                 new UniqueKeyToIdConversion("$/Options/CustomerDisplay/Graphical/ActiveImages/Items", "DayPartId"),
                                                                                 new UniqueKeyToIdConversion("$/Options/CustomerDisplay/Graphical/IdleImages/Items", "DayPartId"),
                                                                                 new UniqueKeyToIdConversion("$/Options/FutureOrdering/Destinations", "DestinationId"),
                                                                                 new DateTimeToDateConversion("$/Options/Location/ExceptionDates", "Date"),
                                                                                 new UniqueKeyToIdConversion("$/Options/Loyalty/ProviderOptions/InStoreRegistrationCustomerAttributes", "CustomerAttributeId"),
                                                                                 new UniqueKeyToIdConversion("$/Options/Loyalty/ProviderOptions/OnlineRegistrationCustomerAttributes", "CustomerAttributeId"),
                                                                                 new DateTimeToTimeConversion("$/Options/OnlineOrdering/AlternateMenus", "EndTime"),
                                                                                 new UniqueKeyToIdConversion("$/Options/OnlineOrdering/AlternateMenus", "MenuId"),
                                                                                 new DateTimeToTimeConversion("$/Options/OnlineOrdering/AlternateMenus", "StartTime"),
                                                                                 new UniqueKeyToIdConversion("$/Options/OnlineOrdering/Destinations", "DestinationId"),
                                                                                 new DateTimeToTimeConversion("$/Options/OnlineOrdering/InStoreAlternateMenus", "EndTime"),
                                                                                 new UniqueKeyToIdConversion("$/Options/OnlineOrdering/InStoreAlternateMenus", "MenuId"),
                                                                                 new DateTimeToTimeConversion("$/Options/OnlineOrdering/InStoreAlternateMenus", "StartTime"),
                                                                                 new UniqueKeyToIdConversion("$/Options/OnlineOrdering/InStoreDestinations", "DestinationId"),
                                                                                 new UniqueKeyToIdConversion("$/Options/OnlineOrdering/ModifierCodes", "ModifierCodeId"),
                                                                                 new UniqueKeyToIdConversion("$/Options/Ordering/IdealOrderItems", "ItemGroupId"),
                                                                                 new PropertyNameConversion("$/Options/Payment/CreditCard/ProcessorOptions", "ECommerceUserName", "ECommerceUsername"),
                                                                                 new PropertyNameConversion("$/Options/Payment/CreditCard/ProcessorOptions", "UserName", "Username"),
                                                                                 new PropertyNameConversion("$/Options/Payment/GiftCard/ProcessorOptions", "AlernateMerchantId", "AlternateMerchantId"),
                                                                                 new PropertyNameConversion("$/Options/Payment/GiftCard/ProcessorOptions", "ECommerceAlernateMerchantId", "ECommerceAlternateMerchantId"),
                                                                                 new TextAlignmentConversion("$/Panels/Controls"),
                                                                                 new NodeNameConversion("$/Panels/Controls", "SeparatorColor", "Color"),
                                                                                 new PropertyNameConversion("$/Panels/Controls", "SeparatorThickness", "Thickness"),
                                                                                 new PropertyNameConversion("$/Panels/Controls", "StyleType", "ButtonStyle"),
                                                                                 new NodeNameConversion("$/Panels/Controls", "TableColor", "Color"),
                                                                                 new PropertyNameConversion("$/Panels/Controls", "TextHorizontalAlignment", "HorizontalTextAlignment"),
                                                                                 new PropertyNameConversion("$/Panels/Controls", "TextVerticalAlignment", "VerticalTextAlignment"),
                                                                                 new PropertyValueConversion("$/Promotions", "Distribution", "AccrossItems", "AcrossItems"),
                                                                                 new UniqueKeyToIdConversion("$/Promotions/Components/Items", "ItemId"),
                                                                                 new UniqueKeyToIdConversion("$/Surveys/Questions", "SurveyQuestionId")
                                                                             };

        /// <summary>
        /// Moves a job's MenuId into a new "Menus" target child. The target holds one New item
        /// whose Id and MenuId both take the old value and whose Days lists all seven days.
        /// </summary>
        private static void ConvertJobMenuId(Item item)
        {
            if (item.Type == ItemType.Target)
                return; // don't process target items

            if (item.Type == ItemType.Delete)
                return; // don't process delete items

            var parent = item as ParentItem;

            Property menuIdProperty = null;
            // Only the first MenuId property is moved.
            foreach (var i in parent.Properties)
            {
                if (i.Name == "MenuId")
                {
                    menuIdProperty = i;
                    break;
                }
            }

            if (menuIdProperty != null)
            {
                // The removed Property object is still held, so its value can be used for the new
                // item.
                parent.Properties.Remove(menuIdProperty);

                var newItem = new NewItem(new Properties
                                              {
                                                  new Property("Id", menuIdProperty.Value),
                                                  new Property("Days", "Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday"),
                                                  new Property("MenuId", menuIdProperty.Value)
                                              });

                var target = new TargetItem("Menus");
                target.Children.Add(newItem);

                // The target is added after the job's children have been walked, so the rules in
                // this pass never visit the new Menus target or its item.
                parent.Children.Add(target);
            }
        }

        public void Execute(Changeset changeset, ILocationSettings settings)
        {
            var converter = new ChangesetConverter(changeset, _conversions);
            converter.Execute();
        }
    }

    /// <summary>
    /// Removes a named property from any item that carries properties, deletes included.
    /// </summary>
    public class IgnoredPropertyConversion : ChangesetConversion
    {
        private readonly string _propertyName;

        public IgnoredPropertyConversion(string path, string propertyName)
            : base(path)
        {
            _propertyName = propertyName;
        }

        /// <summary>
        /// Leaves Path null so that it can be assigned later.
        /// </summary>
        public IgnoredPropertyConversion(string propertyName)
            : this(null, propertyName)
        {
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            var propertiedItem = item as PropertiedItem;
            if (propertiedItem == null)
                return;

            // SingleOrDefault throws when the name occurs more than once.
            var property = propertiedItem.Properties.SingleOrDefault(i => i.Name == _propertyName);
            if (property != null)
                propertiedItem.Properties.Remove(property);
        }
    }

    /// <summary>
    /// Renames target nodes only; property names are not touched.
    /// </summary>
    public class NodeNameConversion : ChangesetConversion
    {
        private readonly string _newName;
        private readonly string _oldName;

        /// <summary>
        /// Leaves Path null so that it can be assigned later.
        /// </summary>
        public NodeNameConversion(string oldName, string newName)
            : this(null, oldName, newName)
        {
        }

        public NodeNameConversion(string path, string oldName, string newName)
            : base(path)
        {
            _oldName = oldName;
            _newName = newName;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            // Targets are matched at their parent's path, so Path names the parent. For example,
            // "$/Panels/Controls" with "TableColor" renames a TableColor target inside Controls to
            // Color.
            if (item.Type == ItemType.Target)
            {
                var target = item as TargetItem;
                if (target.Name == _oldName)
                    target.Name = _newName;
            }
        }
    }
}
