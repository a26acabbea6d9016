/*
 * Walks the error-severity validation messages and, for each one, builds a Resolution: a set of
 * alternative ResolutionAttempts, each a list of actions such as clearing an id, deleting an item,
 * removing a list entry or rewriting a button's behavior parameters. Execute drives the work.
 * ExamineMessage dispatches on the message's runtime type, and each Examine method locates the
 * message's source by asking the visitor for its path from the NodeSettings root. The attempts it
 * builds go to AddResolution, which groups resolutions by a root source id string made from that
 * path. Execute stops at the first message that gets no attempts and records it in FailedMessage.
 * Malformed sources throw instead.
 */
using Syrator.Collections.Generic;
using Syrator.FeatureFlags.Abstractions;
using Pos.Settings.ErrorResolution.ResolutionActions;
using Pos.Settings.ErrorResolution.Resolutions;
using Pos.Settings.Translation.Settings;
using Pos.Settings.Utilities;
using Pos.Settings.Validation.Messages;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Pos.Settings.ErrorResolution
{
    /// <summary>
    /// Results build up across Execute calls and are never cleared, so calling Execute twice on one
    /// instance would add the same resolutions again.
    /// </summary>
    internal class MessageExaminer
    {
        /// <summary>
        /// Stays null unless Execute returns false; it then holds the first error message that
        /// could not be given any attempts.
        /// </summary>
        private ValidationMessage _failedMessage;

        internal ValidationMessage FailedMessage
        {
            get
            {
                return this._failedMessage;
            }
        }

        /// <summary>
        /// Resolutions appear in order of creation; a message merged into an existing resolution
        /// adds a source id to it, not a new entry here.
        /// </summary>
        internal List<Resolution> Resolutions
        {
            get
            {
                return this._resolutions;
            }
        }

        /// <summary>
        /// Holds the list passed in, which includes messages of every severity; Execute filters it
        /// down to errors.
        /// </summary>
        private readonly List<ValidationMessage> _messages;

        private readonly NodeSettings _nodeSettings;

        /// <summary>
        /// Computes, for each message source, the chain of path entries from the settings root down
        /// to that source.
        /// </summary>
        private readonly NodeSettingsVisitor _nodeSettingsVistor;

        private readonly List<Resolution> _resolutions = new List<Resolution>();

        /// <summary>
        /// Groups resolutions by their root source id so that AddResolution can find sibling
        /// resolutions to merge with; every Resolution here is also in _resolutions.
        /// </summary>
        private readonly Dictionary<string, List<Resolution>> _resolutionsByRootSourceId = new Dictionary<string, List<Resolution>>();

        internal MessageExaminer(List<ValidationMessage> validationMessages, NodeSettings nodeSettings)
        {
            this._messages = validationMessages;
            this._nodeSettings = nodeSettings;
            this._nodeSettingsVistor = new NodeSettingsVisitor();
        }

        /// <summary>
        /// Merges only when four things hold: the root id already has resolutions, the source is
        /// not in a top-level collection, the message is an IdNotFoundError, and an existing
        /// resolution has the same attempt shape. The new attempts' actions are then appended index
        /// by index to the existing attempts, so one attempt fixes several siblings. For example,
        /// two items in one nested collection, each with one clear attempt, give one resolution
        /// whose single attempt holds two clear actions and two source ids.
        /// </summary>
        private void AddResolution(SourceInfo sourceInfo, ValidationMessage message, List<ResolutionAttempt> attempts)
        {
            string sourceId = this.GetSourceId(sourceInfo, message);
            string rootSourceId = this.GetRootSourceId(sourceInfo, message);
            List<Resolution> resolutions;
            Resolution resolution = null;
            if (this._resolutionsByRootSourceId.TryGetValue(rootSourceId, out resolutions))
            {
                if (!MessageExaminer.IsInTopLevelCollection(sourceInfo) && message is IdNotFoundError)
                {
                    resolution = this.GetMatchingResolution(resolutions, message, attempts);
                    if (resolution != null)
                    {
                        // Indexing attempts[i] is within range because GetMatchingResolution only
                        // returns resolutions whose attempt count equals attempts.Count.
                        for (int i = 0; i < resolution.Attempts.Count; i++)
                        {
                            ResolutionAttempt resolutionAttempt = resolution.Attempts[i];
                            ResolutionAttempt attempt = attempts[i];
                            resolutionAttempt.Actions.AddRange(attempt.Actions);
                        }
                        resolution.SourceIds.Add(sourceId);
                        return;
                    }
                }
            }
            else
            {
                // An unseen root id gets an empty list, which the new resolution below is added
                // to.
                resolutions = new List<Resolution>();
                this._resolutionsByRootSourceId.Add(rootSourceId, resolutions);
            }
            resolution = new Resolution(rootSourceId, message);
            resolution.Attempts.AddRange(attempts);
            resolution.SourceIds.Add(sourceId);
            resolutions.Add(resolution);
            this._resolutions.Add(resolution);
        }

        /// <summary>
        /// Compares every public property except Id, using object.Equals against the first item's
        /// value, so reference-typed properties match only if Equals says so. A second item of a
        /// different runtime type fails at once. A single item is always identical; an empty
        /// sequence throws at itemList[0].
        /// </summary>
        private static bool AreItemsIdentical(IEnumerable<KeyedSettingsObject> items)
        {
            List<KeyedSettingsObject> itemList = items.ToList<KeyedSettingsObject>();
            KeyedSettingsObject firstItem = itemList[0];
            Type type = firstItem.GetType();
            // Only Id is excluded, so duplicates that differ only by Id count as identical.
            List<PropertyInfo> properties = type.GetProperties().Where(delegate (PropertyInfo i)
            {
                string name = i.Name;
                return !(name == "Id");
            }).ToList<PropertyInfo>();
            Dictionary<string, object> firstValues = new Dictionary<string, object>();
            foreach (PropertyInfo propertyInfo in properties)
            {
                object value = propertyInfo.GetValue(firstItem, null);
                firstValues.Add(propertyInfo.Name, value);
            }
            for (int i = 1; i < itemList.Count; i++)
            {
                KeyedSettingsObject item = itemList[i];
                if (item.GetType() != type)
                {
                    return false;
                }
                foreach (PropertyInfo property in properties)
                {
                    object itemValue = property.GetValue(item, null);
                    object firstValue = firstValues[property.Name];
                    if (!object.Equals(itemValue, firstValue))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Wraps one action in its own attempt; requiresRevalidation is passed through unchanged.
        /// </summary>
        private ResolutionAttempt CreateAttempt(ResolutionAction action, bool requiresRevalidation)
        {
            return new ResolutionAttempt(new List<ResolutionAction>
            {
                action
            }, requiresRevalidation);
        }

        /// <summary>
        /// Accepts int, Guid, int? and Guid? and throws NotSupportedException for any other type;
        /// reassigning type only unwraps the Nullable for the check.
        /// </summary>
        private void EnsureIdPropertyType(Type type)
        {
            if (MessageExaminer.IsNullable(type))
            {
                type = type.GetGenericArguments()[0];
            }
            if (type != typeof(int) && type != typeof(Guid))
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Narrows the collection to non-deleted items holding the duplicated value, then offers
        /// one attempt per surviving item that keeps it and deletes the rest. Returns false when
        /// the source is not safe to delete and the duplicates differ in more than Id. The query is
        /// lazy and is enumerated by AreItemsIdentical and again by ToList below.
        /// </summary>
        private bool ExamineDuplicateValueInCollectionError(DuplicateValueInCollectionError message)
        {
            SourceInfo sourceInfo = this.GetSourceInfo(message);
            if (!sourceInfo.IsTargetCollection)
            {
                throw new InvalidOperationException();
            }
            IEnumerable<KeyedSettingsObject> enumerable = from i in sourceInfo.TargetAsCollection
                                                          where !i.IsDeleted
                                                          select i;
            if (message.PropertyName == "Id")
            {
                // PropertyValue must be a boxed int here or the cast throws InvalidCastException.
                int id = (int)message.PropertyValue;
                enumerable = from i in enumerable
                             where i.Id == id
                             select i;
            }
            else if (message.PropertyName == "Name")
            {
                string name = (string)message.PropertyValue;
                // Every non-deleted item must be a NamedSettingsObject, or Cast throws when the
                // query runs.
                enumerable = from i in enumerable.Cast<NamedSettingsObject>()
                             where i.Name == name
                             select i;
            }
            else
            {
                object value = message.PropertyValue;
                // The property is looked up on the collection's first element, deleted or not, so
                // the collection must be non-empty and all items are taken to share that property.
                PropertyInfo propertyInfo = MessageExaminer.GetPropertyInfo(sourceInfo.TargetAsCollection[0], message.PropertyName);
                enumerable = from i in enumerable
                             where object.Equals(value, propertyInfo.GetValue(i, null))
                             select i;
            }
            // Sources that are safe to delete skip the identity check, so their differing
            // duplicates still get keep-one attempts.
            if (!MessageExaminer.IsSourceSafeToDelete(sourceInfo) && !MessageExaminer.AreItemsIdentical(enumerable))
            {
                return false;
            }
            List<KeyedSettingsObject> items = enumerable.ToList<KeyedSettingsObject>();
            // A duplicate error with fewer than two live matches means the message and the
            // collection disagree, so it throws.
            if (items.Count < 2)
            {
                throw new InvalidOperationException();
            }
            List<ResolutionAttempt> attempts = MessageExaminer.GenerateCollectionDuplicateAttempts(items);
            this.AddResolution(sourceInfo, message, attempts);
            return true;
        }

        /// <summary>
        /// The target must be a single item. Buttons go to their own path. Any other item's named
        /// property must have an id type, and it gets up to two attempts: clear the id if it is
        /// nullable and set, and delete the item if its source is safe to delete. If neither
        /// applies, the method returns false, which stops Execute; a non-nullable int id on an item
        /// that is not safe to delete is one such case.
        /// </summary>
        private bool ExamineIdNotFoundError(IdNotFoundError message)
        {
            SourceInfo sourceInfo = this.GetSourceInfo(message);
            if (sourceInfo.IsTargetCollection)
            {
                throw new InvalidOperationException();
            }
            if (sourceInfo.TargetAsItem is Button)
            {
                Button button = sourceInfo.TargetAsItem as Button;
                return this.ExamineIdNotFoundErrorForButton(button, message, sourceInfo);
            }
            SettingsObject settingsObject = sourceInfo.TargetAsItem;
            if (settingsObject == null)
            {
                throw new NotSupportedException();
            }
            PropertyInfo propertyInfo = MessageExaminer.GetPropertyInfo(settingsObject, message.PropertyName);
            Type type = propertyInfo.PropertyType;
            this.EnsureIdPropertyType(type);
            List<ResolutionAttempt> attempts = new List<ResolutionAttempt>();
            // Non-nullable ids get no clear attempt here, because there is no null to set them to.
            if (MessageExaminer.IsNullable(type) && propertyInfo.GetValue(settingsObject, null) != null)
            {
                SetPropertyValueAction clearAction = new SetPropertyValueAction(settingsObject, propertyInfo, null);
                ResolutionAttempt clearAttempt = this.CreateAttempt(clearAction, true);
                attempts.Add(clearAttempt);
            }
            if (MessageExaminer.IsSourceSafeToDelete(sourceInfo))
            {
                if (!(settingsObject is KeyedSettingsObject))
                {
                    throw new InvalidOperationException();
                }
                DeleteItemAction deleteAction = new DeleteItemAction(settingsObject as KeyedSettingsObject);
                ResolutionAttempt deleteAttempt = this.CreateAttempt(deleteAction, true);
                attempts.Add(deleteAttempt);
            }
            // An empty attempt list would give a resolution with nothing to try, so this case is
            // reported as a failure instead.
            if (attempts.Count == 0)
            {
                return false;
            }
            this.AddResolution(sourceInfo, message, attempts);
            return true;
        }

        /// <summary>
        /// Rebuilds the button's typed behavior parameters and splits the message context on ';'
        /// before searching for the property. Macro buttons need a record index first, so they
        /// branch off. Other buttons get the property-level attempts, each wrapped so the change is
        /// written back through the button. A final clear-behavior attempt without revalidation is
        /// always added, so this path always returns true.
        /// </summary>
        private bool ExamineIdNotFoundErrorForButton(Button button, IdNotFoundError message, SourceInfo sourceInfo)
        {
            Pos.ButtonBehavior buttonBehavior = NodeToLocationSettingsMapper.GetButtonBehavior(button.Behavior);
            ButtonBehaviorParameters buttonBehaviorParameters = ButtonBehaviorParameters.Create(buttonBehavior, button.BehaviorParameters);
            List<string> context = MessageExaminer.SplitContext(message.Context);
            if (buttonBehavior == Pos.ButtonBehavior.ExecuteMacro)
            {
                return this.ExamineIdNotFoundErrorForMacroButton(button, message, sourceInfo, buttonBehaviorParameters as ExecuteMacroParameters, context);
            }
            List<ResolutionAttempt> attempts = this.GetButtonIdNotFoundAttempts(buttonBehaviorParameters, message, context, delegate (ResolutionAction i)
            {
                return new SetButtonBehaviorParametersAction(button, buttonBehaviorParameters, i);
            });
            // Appended last, so the narrower property-level attempts come before clearing the
            // whole behavior.
            ClearButtonBehaviorAction clearAction = new ClearButtonBehaviorAction(button);
            ResolutionAttempt clearAttempt = this.CreateAttempt(clearAction, false);
            attempts.Add(clearAttempt);
            this.AddResolution(sourceInfo, message, attempts);
            return true;
        }

        /// <summary>
        /// The first context entry must be "Index=n" and picks the macro record. It is removed, so
        /// the rest of the context is read inside that record's own parameters. For a context of
        /// "Index=1", record 1 is chosen and an empty context is left for the lookup. The message
        /// context must be non-empty, because SplitContext returns null for an empty one. A
        /// remove-record attempt needing revalidation is always appended.
        /// </summary>
        private bool ExamineIdNotFoundErrorForMacroButton(Button button, IdNotFoundError message, SourceInfo sourceInfo, ExecuteMacroParameters parameters, List<string> context)
        {
            List<ExecuteMacroRecord> records = parameters.Records;
            if (records.Count == 0)
            {
                throw new InvalidOperationException();
            }
            int indexFromContext = MessageExaminer.GetIndexFromContext(context[0]);
            context.RemoveAt(0);
            if (indexFromContext >= records.Count)
            {
                throw new InvalidOperationException();
            }
            ExecuteMacroRecord record = records[indexFromContext];
            // A record without parameters cannot hold the missing id, so an error pointing into it
            // is inconsistent and throws.
            if (string.IsNullOrEmpty(record.ButtonParameters))
            {
                throw new InvalidOperationException();
            }
            ButtonBehaviorParameters recordParameters = ButtonBehaviorParameters.Create(record.ButtonBehavior, record.ButtonParameters);
            List<ResolutionAttempt> attempts = this.GetButtonIdNotFoundAttempts(recordParameters, message, context, delegate (ResolutionAction i)
            {
                return new SetMacroRecordAction(button, parameters, record, recordParameters, i);
            });
            RemoveMacroRecordAction removeRecordAction = new RemoveMacroRecordAction(button, parameters, indexFromContext);
            ResolutionAttempt removeRecordAttempt = this.CreateAttempt(removeRecordAction, true);
            attempts.Add(removeRecordAttempt);
            this.AddResolution(sourceInfo, message, attempts);
            return true;
        }

        /// <summary>
        /// Only DuplicateValueInCollectionError and IdNotFoundError are handled among
        /// InvalidPropertyValueError messages; any other kind throws. SimpleValidationMessage gets
        /// its own path. Any other message returns false, which makes Execute stop and report it.
        /// </summary>
        private bool ExamineMessage(ValidationMessage message)
        {
            if (message is InvalidPropertyValueError)
            {
                if (message is DuplicateValueInCollectionError)
                {
                    return this.ExamineDuplicateValueInCollectionError(message as DuplicateValueInCollectionError);
                }
                if (message is IdNotFoundError)
                {
                    return this.ExamineIdNotFoundError(message as IdNotFoundError);
                }
                throw new NotSupportedException();
            }
            else
            {
                SimpleValidationMessage simpleValidationMessage = message as SimpleValidationMessage;
                if (simpleValidationMessage != null)
                {
                    return this.ExamineSimpleValidationMessage(message as SimpleValidationMessage);
                }
                return false;
            }
        }

        /// <summary>
        /// Offers a resolution only when the source can be removed: a button has its behavior
        /// cleared without revalidation, and a keyed item is deleted with revalidation. A target
        /// that is neither throws. A source that is not safe to delete returns false.
        /// </summary>
        private bool ExamineSimpleValidationMessage(SimpleValidationMessage message)
        {
            SourceInfo sourceInfo = this.GetSourceInfo(message);
            if (MessageExaminer.IsSourceSafeToDelete(sourceInfo))
            {
                List<ResolutionAttempt> attempts;
                ResolutionAttempt attempt;
                // Buttons are tested first, so a button is never deleted here, only cleared.
                if (sourceInfo.TargetAsItem is Button)
                {
                    ClearButtonBehaviorAction clearAction = new ClearButtonBehaviorAction(sourceInfo.TargetAsItem as Button);
                    attempt = this.CreateAttempt(clearAction, false);
                }
                else
                {
                    SettingsObject settingsObject = sourceInfo.TargetAsItem;
                    if (!(settingsObject is KeyedSettingsObject))
                    {
                        throw new InvalidOperationException();
                    }
                    DeleteItemAction deleteAction = new DeleteItemAction(settingsObject as KeyedSettingsObject);
                    attempt = this.CreateAttempt(deleteAction, true);
                }
                attempts = new List<ResolutionAttempt>
                {
                    attempt
                };
                this.AddResolution(sourceInfo, message, attempts);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Warnings and other non-error severities are skipped. Returns true when every error got a
        /// resolution, including when there are none. On the first failure it returns false at
        /// once, and the resolutions built for earlier messages are kept.
        /// </summary>
        internal bool Execute()
        {
            foreach (ValidationMessage validationMessage in from i in this._messages
                                                            where i.Severity == ValidationMessageSeverity.Error
                                                            select i)
            {
                if (!this.ExamineMessage(validationMessage))
                {
                    this._failedMessage = validationMessage;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Produces n attempts of n−1 deletions each, one per item to keep. For ids 7, 3 and 5, the
        /// sort gives 3, 5, 7: attempt 0 deletes 5 and 7, attempt 1 deletes 3 and 7, and attempt 2
        /// deletes 3 and 5. Sorting by Id fixes the attempt order whatever order the collection
        /// had.
        /// </summary>
        private static List<ResolutionAttempt> GenerateCollectionDuplicateAttempts(IEnumerable<KeyedSettingsObject> items)
        {
            List<ResolutionAttempt> attempts = new List<ResolutionAttempt>();
            List<KeyedSettingsObject> sortedItems = items.OrderBy((KeyedSettingsObject i) => i.Id).ToList<KeyedSettingsObject>();
            for (int i = 0; i < sortedItems.Count; i++)
            {
                List<ResolutionAction> actions = new List<ResolutionAction>();
                for (int j = 0; j < sortedItems.Count; j++)
                {
                    if (j != i)
                    {
                        DeleteItemAction action = new DeleteItemAction(sortedItems[j]);
                        actions.Add(action);
                    }
                }
                ResolutionAttempt attempt = new ResolutionAttempt(actions, true);
                attempts.Add(attempt);
            }
            return attempts;
        }

        /// <summary>
        /// Finds the named property inside the parameters by following the context. A list of ids
        /// gets one attempt that removes the missing id. A single id gets a clear attempt if it is
        /// not already cleared, plus, when its object sits in a list reached through the context,
        /// an attempt that removes that object. Every action is passed through
        /// createOuterActionFunc so the caller's button or record receives it. The returned list
        /// may be empty, and callers always append their own fallback attempt.
        /// </summary>
        private List<ResolutionAttempt> GetButtonIdNotFoundAttempts(ButtonBehaviorParameters parameters, IdNotFoundError message, List<string> context, Func<ResolutionAction, ResolutionAction> createOuterActionFunc)
        {
            List<ResolutionAttempt> attempts = new List<ResolutionAttempt>();
            ButtonParametersPropertyInfo buttonParametersPropertyInfo = MessageExaminer.GetButtonParametersPropertyInfo(parameters, message.PropertyName, context);
            Type propertyType = buttonParametersPropertyInfo.Property.PropertyType;
            // IsCollection tests the non-generic IList interface, so List<int> and int[] both
            // count here.
            if (MessageExaminer.IsCollection(propertyType))
            {
                if (MessageExaminer.GetCollectionItemType(propertyType) != typeof(int))
                {
                    throw new NotSupportedException();
                }
                // Only an actual List<int> value is supported; an int[] or a null list throws
                // NotSupportedException.
                List<int> ids = buttonParametersPropertyInfo.Property.GetValue(buttonParametersPropertyInfo.ContainingObject, null) as List<int>;
                if (ids == null)
                {
                    throw new NotSupportedException();
                }
                // PropertyValue must be a boxed int, matching the int item type checked above.
                int missingId = (int)message.PropertyValue;
                RemoveInt32ListItemAction removeIdAction = new RemoveInt32ListItemAction(ids, missingId);
                ResolutionAction outerRemoveIdAction = createOuterActionFunc(removeIdAction);
                ResolutionAttempt removeIdAttempt = this.CreateAttempt(outerRemoveIdAction, true);
                attempts.Add(removeIdAttempt);
            }
            else
            {
                this.EnsureIdPropertyType(propertyType);
                object clearIdValue = MessageExaminer.GetClearIdValue(propertyType);
                // Guid.Empty is not an int, so a non-nullable Guid id throws here; int, int? and
                // Guid? go on.
                if (clearIdValue != null && !(clearIdValue is int))
                {
                    throw new NotSupportedException();
                }
                object value = buttonParametersPropertyInfo.Property.GetValue(buttonParametersPropertyInfo.ContainingObject, null);
                // A property already at its clear value, such as an int at 0, gets no clear
                // attempt, because that attempt would change nothing.
                if (!object.Equals(clearIdValue, value))
                {
                    SetPropertyValueAction clearAction = new SetPropertyValueAction(buttonParametersPropertyInfo.ContainingObject, buttonParametersPropertyInfo.Property, clearIdValue);
                    ResolutionAction outerClearAction = createOuterActionFunc(clearAction);
                    ResolutionAttempt clearAttempt = this.CreateAttempt(outerClearAction, true);
                    attempts.Add(clearAttempt);
                }
                if (buttonParametersPropertyInfo.ContainingCollection != null)
                {
                    RemoveListItemAction removeItemAction = new RemoveListItemAction(buttonParametersPropertyInfo.ContainingCollection, buttonParametersPropertyInfo.ContainingObject);
                    ResolutionAction outerRemoveItemAction = createOuterActionFunc(removeItemAction);
                    ResolutionAttempt removeItemAttempt = this.CreateAttempt(outerRemoveItemAction, true);
                    attempts.Add(removeItemAttempt);
                }
            }
            return attempts;
        }

        /// <summary>
        /// With no context, the property is read from the parameters object itself and has no
        /// containing collection. Otherwise the context is walked first. A property name missing on
        /// the reached object throws InvalidOperationException.
        /// </summary>
        private static ButtonParametersPropertyInfo GetButtonParametersPropertyInfo(object sourceObject, string propertyName, List<string> context)
        {
            object containingObject;
            IList containingCollection;
            if (CollectionHelper.IsNullOrEmpty(context))
            {
                containingObject = sourceObject;
                containingCollection = null;
            }
            else
            {
                containingObject = MessageExaminer.GetObjectByContext(sourceObject, context, out containingCollection);
            }
            PropertyInfo property = containingObject.GetType().GetProperty(propertyName);
            if (property == null)
            {
                throw new InvalidOperationException();
            }
            return new ButtonParametersPropertyInfo(property, containingObject, containingCollection);
        }

        /// <summary>
        /// Nullable is checked first, so int? clears to null rather than 0; int clears to 0 and
        /// Guid to Guid.Empty.
        /// </summary>
        private static object GetClearIdValue(Type type)
        {
            if (MessageExaminer.IsNullable(type))
            {
                return null;
            }
            if (type == typeof(int))
            {
                return 0;
            }
            if (type == typeof(Guid))
            {
                return Guid.Empty;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Looks up the generic IList`1 interface by name and returns its type argument, so
        /// List&lt;int&gt; gives int; a type without that interface throws.
        /// </summary>
        private static Type GetCollectionItemType(Type type)
        {
            Type @interface = type.GetInterface("IList`1");
            if (@interface == null)
            {
                throw new NotSupportedException();
            }
            return @interface.GetGenericArguments()[0];
        }

        /// <summary>
        /// "Index=3" returns 3. Any other name, or a count of '=' other than one, throws
        /// InvalidOperationException. "Index=" or "Index=x" reaches int.Parse, which throws
        /// FormatException.
        /// </summary>
        private static int GetIndexFromContext(string nameValuePair)
        {
            string[] parts = nameValuePair.Split(new char[]
            {
                '='
            });
            if (parts.Length != 2)
            {
                throw new InvalidOperationException();
            }
            if (parts[0] != "Index")
            {
                throw new InvalidOperationException();
            }
            return int.Parse(parts[1]);
        }

        /// <summary>
        /// Returns the first resolution whose message has the same runtime type and whose attempts
        /// match the new ones pairwise on RequiresRevalidation and on the runtime type of their
        /// first action. Only the first action is compared, and for buttons that is the outer
        /// wrapper type. Existing [clear, delete] against new [clear] fails on count alone.
        /// </summary>
        private Resolution GetMatchingResolution(List<Resolution> resolutions, ValidationMessage message, List<ResolutionAttempt> attempts)
        {
            foreach (Resolution resolution in resolutions)
            {
                if (resolution.ValidationMessage.GetType() == message.GetType())
                {
                    List<ResolutionAttempt> existingAttempts = resolution.Attempts;
                    if (existingAttempts.Count == attempts.Count)
                    {
                        bool matches = true;
                        int i = 0;
                        while (matches && i < existingAttempts.Count)
                        {
                            ResolutionAttempt existingAttempt = existingAttempts[i];
                            ResolutionAttempt newAttempt = attempts[i];
                            if (existingAttempt.RequiresRevalidation == newAttempt.RequiresRevalidation)
                            {
                                // Every attempt here has at least one action, because
                                // CreateAttempt and the merge in AddResolution only add actions.
                                ResolutionAction existingAction = existingAttempt.Actions[0];
                                ResolutionAction newAction = newAttempt.Actions[0];
                                if (existingAction.GetType() != newAction.GetType())
                                {
                                    matches = false;
                                }
                                else
                                {
                                    i++;
                                }
                            }
                            else
                            {
                                matches = false;
                            }
                        }
                        if (matches)
                        {
                            return resolution;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Each context entry is either a property name, which steps into that property's value, or
        /// "Index=n", which takes element n of the current list. "P;Index=2" reads P, which must be
        /// a list, records it as the containing collection and returns its element 2. The
        /// collection returned is the last list passed through, even if later steps went through
        /// properties that are not lists.
        /// </summary>
        private static object GetObjectByContext(object rootObject, List<string> context, out IList containingCollection)
        {
            object current = rootObject;
            containingCollection = null;
            foreach (string nameValuePair in context)
            {
                if (nameValuePair.IndexOf('=') == -1)
                {
                    // The name must be a public property of the current object's runtime type, and
                    // its value must be non-null.
                    current = current.GetType().GetProperty(nameValuePair).GetValue(current, null);
                    if (current == null)
                    {
                        throw new InvalidOperationException();
                    }
                    if (current is IList)
                    {
                        containingCollection = (current as IList);
                    }
                }
                else
                {
                    int indexFromContext = MessageExaminer.GetIndexFromContext(nameValuePair);
                    IList currentList = current as IList;
                    if (currentList == null)
                    {
                        throw new InvalidOperationException();
                    }
                    // Indexes past the end throw InvalidOperationException here.
                    if (indexFromContext >= currentList.Count)
                    {
                        throw new InvalidOperationException();
                    }
                    current = currentList[indexFromContext];
                }
            }
            return current;
        }

        /// <summary>
        /// Reflects over the runtime type, so properties declared only on a subclass are found; a
        /// missing name throws.
        /// </summary>
        private static PropertyInfo GetPropertyInfo(object sourceObject, string propertyName)
        {
            PropertyInfo property = sourceObject.GetType().GetProperty(propertyName);
            if (property == null)
            {
                throw new InvalidOperationException();
            }
            return property;
        }

        /// <summary>
        /// For a non-button item that is an element of a collection, the last path entry is dropped
        /// so that all siblings share their collection's id: "$/A/Id=5" gives "$/A". For any other
        /// source it equals the plain path string. This grouping is what lets AddResolution merge
        /// resolutions across siblings.
        /// </summary>
        private string GetRootSourceId(SourceInfo sourceInfo, ValidationMessage message)
        {
            List<NodeSettingsPathEntry> path;
            if (!sourceInfo.IsTargetCollection && !(sourceInfo.TargetAsItem is Button) && MessageExaminer.IsInCollection(sourceInfo))
            {
                path = sourceInfo.Path.GetRange(0, sourceInfo.Path.Count - 1);
            }
            else
            {
                path = sourceInfo.Path;
            }
            return MessageExaminer.ToString(path);
        }

        /// <summary>
        /// Recomputes the path from the message's source, so it gives the same id AddResolution
        /// stored for that message.
        /// </summary>
        internal string GetSourceId(ValidationMessage message)
        {
            SourceInfo sourceInfo = this.GetSourceInfo(message);
            return this.GetSourceId(sourceInfo, message);
        }

        /// <summary>
        /// A collection target gets "/" appended, and for duplicate errors also "name=value". A
        /// duplicate Id of 4 in the collection at "$/A" gives "$/A/Id=4", and any other message on
        /// that collection gives "$/A/". Item sources use the plain path string.
        /// </summary>
        private string GetSourceId(SourceInfo sourceInfo, ValidationMessage message)
        {
            string sourceId = MessageExaminer.ToString(sourceInfo.Path);
            if (sourceInfo.IsTargetCollection)
            {
                sourceId += "/";
                if (message is DuplicateValueInCollectionError)
                {
                    DuplicateValueInCollectionError duplicateValueInCollectionError = message as DuplicateValueInCollectionError;
                    sourceId += string.Format("{0}={1}", duplicateValueInCollectionError.PropertyName, duplicateValueInCollectionError.PropertyValue);
                }
            }
            return sourceId;
        }

        /// <summary>
        /// A message without a source cannot be placed in the tree and throws. Each call walks the
        /// tree from the root again.
        /// </summary>
        private SourceInfo GetSourceInfo(ValidationMessage message)
        {
            if (message.Source == null)
            {
                throw new NotSupportedException();
            }
            object source = message.Source;
            List<NodeSettingsPathEntry> path = this._nodeSettingsVistor.GetPathToTarget(source, this._nodeSettings).ToList<NodeSettingsPathEntry>();
            return new SourceInfo(source, path);
        }

        private static bool IsCollection(Type type)
        {
            return type.GetInterface("IList") != null;
        }

        /// <summary>
        /// A collection target counts as in a collection. Otherwise the last path entry lacks a
        /// PropertyInfo when the item was reached as a collection element rather than through a
        /// property. The path must be non-empty.
        /// </summary>
        private static bool IsInCollection(SourceInfo sourceInfo)
        {
            if (sourceInfo.IsTargetCollection)
            {
                return true;
            }
            List<NodeSettingsPathEntry> path = sourceInfo.Path;
            NodeSettingsPathEntry nodeSettingsPathEntry = path[path.Count - 1];
            return nodeSettingsPathEntry.PropertyInfo == null;
        }

        /// <summary>
        /// path[1] is the first property below the root. Collections under "Options" count as
        /// top-level unless they sit below Options/Accounting/GLExport/Exports or
        /// Options/CustomerDisplay/Graphical. Elsewhere a collection is top-level only when it
        /// hangs directly off the root: a collection target path of [root, X], or an item path of
        /// [root, X, element].
        /// </summary>
        private static bool IsInTopLevelCollection(SourceInfo sourceInfo)
        {
            if (!MessageExaminer.IsInCollection(sourceInfo))
            {
                return false;
            }
            List<NodeSettingsPathEntry> path = sourceInfo.Path;
            string name = path[1].PropertyInfo.Name;
            if (name == "Options")
            {
                // The length checks guard the later indexes; a path of seven or more entries is
                // needed before the Exports branch applies.
                if (path.Count >= 7 && path[2].PropertyInfo.Name == "Accounting" && path[3].PropertyInfo.Name == "GLExport" && path[4].PropertyInfo.Name == "Exports")
                {
                    return false;
                }
                if (path.Count >= 4 && path[2].PropertyInfo.Name == "CustomerDisplay" && path[3].PropertyInfo.Name == "Graphical")
                {
                    return false;
                }
                return true;
            }
            else
            {
                return (sourceInfo.IsTargetCollection && path.Count == 2) || (!sourceInfo.IsTargetCollection && path.Count == 3);
            }
        }

        /// <summary>
        /// True only for closed Nullable&lt;T&gt; types such as int?; a reference type is never
        /// counted as nullable here.
        /// </summary>
        private static bool IsNullable(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        /// <summary>
        /// An item outside any collection is never safe to delete. Any collection below the top
        /// level is always safe. Top-level ones are safe only under ModifierCodes or Tables, or
        /// under the listed Options subpaths. Every other top-level case falls through to false.
        /// </summary>
        private static bool IsSourceSafeToDelete(SourceInfo sourceInfo)
        {
            if (!MessageExaminer.IsInCollection(sourceInfo))
            {
                return false;
            }
            if (MessageExaminer.IsInTopLevelCollection(sourceInfo))
            {
                List<NodeSettingsPathEntry> path = sourceInfo.Path;
                string name = path[1].PropertyInfo.Name;
                if (name == "ModifierCodes" || name == "Tables")
                {
                    return true;
                }
                if (name == "Options")
                {
                    if (path.Count >= 4 && path[2].PropertyInfo.Name == "FutureOrdering" && path[3].PropertyInfo.Name == "Destinations")
                    {
                        return true;
                    }
                    // When the Loyalty/ProviderOptions branch matches but the fifth entry is
                    // neither listed name, the else-if branches are skipped and the result is
                    // false.
                    if (path.Count >= 5 && path[2].PropertyInfo.Name == "Loyalty" && path[3].PropertyInfo.Name == "ProviderOptions")
                    {
                        if (path[4].PropertyInfo.Name == "InStoreRegistrationCustomerAttributes" || path[4].PropertyInfo.Name == "OnlineRegistrationCustomerAttributes")
                        {
                            return true;
                        }
                    }
                    else if (path.Count >= 4 && path[2].PropertyInfo.Name == "OnlineOrdering")
                    {
                        if (path[3].PropertyInfo.Name == "AlternateMenus" || path[3].PropertyInfo.Name == "Destinations" || path[3].PropertyInfo.Name == "InStoreAlternateMenus" || path[3].PropertyInfo.Name == "InStoreDestinations" || path[3].PropertyInfo.Name == "ModifierCodes")
                        {
                            return true;
                        }
                    }
                    else if (path.Count >= 4 && path[2].PropertyInfo.Name == "Ordering" && (path[3].PropertyInfo.Name == "IdealOrderItems" || path[3].PropertyInfo.Name == "Prompts"))
                    {
                        return true;
                    }
                }
            }
            else
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Null or empty context gives null, not an empty list. "Index=1;P" gives ["Index=1", "P"],
        /// and consecutive ';' give empty entries.
        /// </summary>
        private static List<string> SplitContext(string context)
        {
            if (string.IsNullOrEmpty(context))
            {
                return null;
            }
            return context.Split(new char[]
            {
                ';'
            }).ToList<string>();
        }

        /// <summary>
        /// Builds "$" followed by "/segment" for each entry after the root, where a segment is the
        /// property name or "Id=n" for a collection element. [root, A, item with Id 5] gives
        /// "$/A/Id=5", a root-only path gives "$", and an empty path throws.
        /// </summary>
        private static string ToString(List<NodeSettingsPathEntry> path)
        {
            if (path.Count == 0)
            {
                throw new InvalidOperationException();
            }
            StringBuilder stringBuilder = new StringBuilder("$");
            for (int i = 1; i < path.Count; i++)
            {
                NodeSettingsPathEntry nodeSettingsPathEntry = path[i];
                stringBuilder.Append('/');
                if (nodeSettingsPathEntry.PropertyInfo == null)
                {
                    object propertyValue = nodeSettingsPathEntry.PropertyValue;
                    KeyedSettingsObject keyedSettingsObject = propertyValue as KeyedSettingsObject;
                    // Collection elements must be keyed so they can be named by Id; any other
                    // element throws NotSupportedException.
                    if (!(keyedSettingsObject != null))
                    {
                        throw new NotSupportedException();
                    }
                    stringBuilder.Append(string.Format("Id={0}", keyedSettingsObject.Id.ToString()));
                }
                else
                {
                    stringBuilder.Append(nodeSettingsPathEntry.PropertyInfo.Name);
                }
            }
            return stringBuilder.ToString();
        }
    }
}
