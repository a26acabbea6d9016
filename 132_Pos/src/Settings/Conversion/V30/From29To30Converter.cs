/*
 * Migrates loaded location settings to a newer layout, working on both the settings object and the
 * raw XML it was loaded from. Execute runs a fixed sequence of steps. They build kitchen views
 * from kitchen terminals, relink load-balance overrides and reroute buttons to those views, and
 * rebuild key ingredient and kitchen key ingredient summaries from the XML. They also name kitchen
 * sounds, rename one button behavior and fill empty secure-device values on payment devices. The
 * steps share the settings object and a _changed flag that several of them set, and Execute
 * returns that flag. The kitchen view step must run first because later steps find views through
 * each terminal's PrimaryKitchenViewId.
 */
namespace Pos.Settings.Conversion.V30
{
    using ButtonBehavior = Pos.ButtonBehavior;
    using Destination = Pos.Destination;
    using KeyIngredientSummaryDisplayLocation = Pos.KeyIngredientSummaryDisplayLocation;
    using KitchenKeyIngredientSummary = Pos.KitchenKeyIngredientSummary;
    using KitchenQueueKitchenView = Pos.KitchenQueueKitchenView;
    using KitchenView = Pos.KitchenView;
    using Options = Pos.Options;
    using PanelControlType = Pos.PanelControlType;
    using PaymentDevice = Pos.PaymentDevice;
    using PaymentDeviceModel = Pos.PaymentDeviceModel;
    using PaymentDeviceProcessorType = Pos.PaymentDeviceProcessorType;
    using PrioritizeSubsequentItems = Pos.PrioritizeSubsequentItems;
    using TriggerPromptType = Pos.TriggerPromptType;

	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;
	using Syrator.Collections.Generic;
	using Syrator.Foundation;
	using Pos.Clients;

	#endregion

	/// <summary>
	/// Settings converter whose steps mutate the passed ILocationSettings in place; an instance
	/// carries a _changed flag, so a fresh instance gives a clean result per run.
	/// </summary>
	internal class From29To30Converter : ISettingsConverter
	{
		#region Fields and Autoproperties

		/// <summary>
		/// Set to true by the prioritize, key ingredient, reroute button and payment device steps
		/// when they rewrite settings; never reset, so it accumulates across steps.
		/// </summary>
		private bool _changed;

		#endregion

		#region Public Methods

		/// <summary>
		/// Applies every conversion step to settings and returns whether the flagging steps
		/// reported a change; steps that do not touch _changed can still alter settings while this
		/// returns false.
		/// </summary>
		public bool Execute( ILocationSettings settings, string xml )
		{
			// Parsed once and shared so the steps can read values straight from the stored XML
			// besides what the loaded settings object holds.
			var reader = new XmlReader();
			reader.Load( xml );

			// Must precede the load-balance, reroute and kitchen summary steps, which resolve
			// views through the PrimaryKitchenViewId assigned here.
			this.UpdateKitchenView( settings );
			this.UpdateKitchenDisplaysToKitchenViews( settings );
			this.UpdateRerouteKitchenDisplayButton( settings );
			// Runs after UpdateKitchenView so newly created views receive the subsequent-send
			// text.
			this.UpdatePrioritizeSubsequentSends( settings );
			this.RenameKeyIngredientSummaries( settings, reader );
			this.RenameKitchenKeyIngredientSummaries( settings, reader );
			this.UpdateKitchenSounds( settings.Options, reader );
			this.RenameEditSentItem( settings );
			this.UpdateProcessorSecureDeviceValue(settings, reader);
			return this._changed;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Moves the location-wide subsequent-send options onto each kitchen queue and kitchen
		/// view, but only while no queue or view has its own value yet.
		/// </summary>
		private void UpdatePrioritizeSubsequentSends( ILocationSettings settings )
		{
			// All is true for an empty set, so with no queues this branch still runs and sets
			// _changed even though nothing is updated.
			if( settings.KitchenQueues.Values.All( i => i.PrioritizeSubsequentItems == PrioritizeSubsequentItems.EndOfQueue ) )
			{
				bool option = settings.Options.Kitchen.PrioritizeSubsequentSends;
				// Example: with the option true, every queue becomes Adjacent; with it false they
				// stay EndOfQueue.
				settings.KitchenQueues.Values.ForEach( q => q.PrioritizeSubsequentItems = option == true ? PrioritizeSubsequentItems.Adjacent : PrioritizeSubsequentItems.EndOfQueue );
				this._changed = true;
			}

			// Copies the text only when every view is blank, so one customized view blocks the
			// copy for all of them.
			if( settings.KitchenViews.Values.All( v => string.IsNullOrWhiteSpace( v.SubsequentSendTextIndication ) ) )
			{
				settings.KitchenViews.Values.ForEach( v => v.SubsequentSendTextIndication = settings.Options.Kitchen.SubsequentSendTextIndication );
				this._changed = true;
			}
		}

		/// <summary>
		/// Rebuilds the key ingredient list from the XML's KeyIngredientSummaries entries, then
		/// points each queue summary at its key ingredient. Runs only when the XML has that section
		/// and settings have no key ingredients, so a second run adds nothing.
		/// </summary>
		private void RenameKeyIngredientSummaries( ILocationSettings settings, XmlReader xmlReader )
		{
			var keyIngredientReader = xmlReader.GetObjectReader( "KeyIngredientSummaries" );
			if( keyIngredientReader != null && settings.KeyIngredients.Count == 0 )
			{
				settings.KeyIngredients = new KeyIngredients();

				keyIngredientReader.ReadChildren( i =>
					{
						var keyIngredient = new KeyIngredient
							{
								Id = keyIngredientReader.ReadInt32( "Id" ),
								Name = keyIngredientReader.ReadString( "Name" ),
								IsActive = keyIngredientReader.ReadBoolean( "IsActive" ),
								IsDeleted = keyIngredientReader.ReadBoolean( "Deleted" ),
								DisplayText = keyIngredientReader.ReadString( "DisplayText" ),
								ItemIds = keyIngredientReader.ReadInt32List<IdList>( "ItemIds", "ItemId" ),
								Quantity = keyIngredientReader.ReadSByte( "Quantity", defaultValue: 1 )
							};

						settings.KeyIngredients.Add( keyIngredient );
					} );

				var kitchenQueuesReader = xmlReader.GetObjectReader( "KitchenQueues" );
				kitchenQueuesReader?.ReadChildren( i =>
					{
						// Defaults to -1 when missing; it can then match no queue whose Id is -1.
						int kitchenQueueId = kitchenQueuesReader.ReadInt32( "Id", -1 );
						var keyIngredientSummariesReader =kitchenQueuesReader.GetObjectReader("KeyIngredientSummaries");
						keyIngredientSummariesReader?.ReadChildren(k =>
							{
								int? id = keyIngredientSummariesReader?.ReadInt32("Id", -1);
								int? keyIngredientSummaryId = keyIngredientSummariesReader?.ReadInt32("KeyIngredientSummaryId", -1);
								// The -1 default and any zero or negative id fail this check and
								// are skipped. Example: queue 2, summary Id 7 with
								// KeyIngredientSummaryId 4 sets that summary's KeyIngredientId to
								// 4.
								if(keyIngredientSummaryId.HasValue && keyIngredientSummaryId.Value > 0 )
								{
									var kq = settings.KitchenQueues.Values.FirstOrDefault(q => q.Id == kitchenQueueId);
									var ks = kq?.KeyIngredientSummaries.FirstOrDefault(j => j.Id == id);
									if( ks != null )
									{
										ks.KeyIngredientId = keyIngredientSummaryId.Value;
										this._changed = true;
									}
								}
							});
					} );
			}
		}

		/// <summary>
		/// Creates one kitchen key ingredient summary per XML kitchen queue that shows a summary,
		/// copying the queue's display settings onto it and linking it to that queue's terminals.
		/// Runs only when the collection is null or empty.
		/// </summary>
		private void RenameKitchenKeyIngredientSummaries( ILocationSettings settings, XmlReader xmlReader )
		{
			if(settings.KitchenKeyIngredientSummaries == null
				|| settings.KitchenKeyIngredientSummaries.Count == 0 )
			{
				settings.KitchenKeyIngredientSummaries = new KitchenKeyIngredientSummaries();

				var kitchenQueuesReader = xmlReader.GetObjectReader( "KitchenQueues" );
				kitchenQueuesReader?.ReadChildren( i =>
					{
						int kitchenQueueId = kitchenQueuesReader.ReadInt32( "Id", -1 );
						// FirstOrDefault on the dictionary yields a default pair when no key
						// matches, so Value is null for queues missing from settings.
						var queue = settings.KitchenQueues.FirstOrDefault( q => q.Key == kitchenQueueId )
							.Value;
						// Queues that show no key ingredient summary, or are no longer in the
						// settings, get no kitchen summary entry.
						if( queue != null && queue.KeyIngredientSummaryDisplayLocation
							!= KeyIngredientSummaryDisplayLocation.None )
						{
							var kitchenKeyIngredientSummary = new KitchenKeyIngredientSummary
								{
									Id = settings.KitchenKeyIngredientSummaries.GetNextId(),
									Name = kitchenQueuesReader.ReadString( "Name" ),
									KeyIngredientSummaries = queue.KeyIngredientSummaries,
									KeyIngredientSummaryBorderColor = queue.KeyIngredientSummaryBorderColor,
									KeyIngredientSummaryColumns = queue.KeyIngredientSummaryColumns,
									KeyIngredientSummaryCountBackgroundColor = queue.KeyIngredientSummaryCountBackgroundColor,
									KeyIngredientSummaryCountColor = queue.KeyIngredientSummaryCountColor,
									KeyIngredientSummaryDisplayLocation = queue.KeyIngredientSummaryDisplayLocation,
									KeyIngredientSummaryRows = queue.KeyIngredientSummaryRows,
									KeyIngredientSummaryScreenPercentage = queue.KeyIngredientSummaryScreenPercentage,
									KeyIngredientSummaryTextBackgroundColor = queue.KeyIngredientSummaryTextBackgroundColor,
									KeyIngredientSummaryTextColor = queue.KeyIngredientSummaryTextColor,
									KeyIngredientSummaryTextHeightPercentage = queue.KeyIngredientSummaryTextHeightPercentage,
									ShowEmptyBin = queue.ShowEmptyBin
								};
							settings.KitchenKeyIngredientSummaries.Add( kitchenKeyIngredientSummary );
							// Needs the kitchen views and PrimaryKitchenViewId links built earlier
							// by UpdateKitchenView.
							this.AddKitchenKeyIngredientSummaryToKitchenDisplay( settings,
								kitchenQueueId,
								kitchenKeyIngredientSummary.Id );
						}
					} );
			}
		}

		/// <summary>
		/// Sets the summary id on every kitchen terminal whose primary view shows the given queue.
		/// Example: if views 10 and 11 have QueueId 2, terminals whose PrimaryKitchenViewId is 10
		/// or 11 get the summary.
		/// </summary>
		private void AddKitchenKeyIngredientSummaryToKitchenDisplay( ILocationSettings settings, int kitchenQueueId, int kitchenKeyIngredientSummary )
		{
			List<KitchenView> views = settings.KitchenViews.Values.Where( k => k.QueueId == kitchenQueueId ).ToList();
			List<KitchenTerminal> kitchenTerminals = settings.Terminals.Values.OfType<KitchenTerminal>()
				.ToList();

			foreach( var view in views )
			{
				kitchenTerminals.Where( i => i.PrimaryKitchenViewId == view.Id )
					.ForEach( k => k.KitchenKeyIngredientSummaryId = kitchenKeyIngredientSummary );
			}
		}

		/// <summary>
		/// When no kitchen views exist, creates one view per non-deleted kitchen terminal from that
		/// terminal's display settings. Missing values become new ColorInfo or FontInfo objects or
		/// type defaults.
		/// </summary>
		private void UpdateKitchenView( ILocationSettings settings )
		{
			if( !settings.KitchenViews.Any() )
			{
				settings.Terminals?.Where(
					t => t.Value.TerminalType == TerminalType.Kitchen && !t.Value.IsDeleted )
					.ForEach( kitchenTerminal =>
						{
							var kitchenView = new KitchenView();
							var kitchenDisplayEntity = kitchenTerminal.Value as KitchenTerminal;

							// Each view is added before the next terminal is processed, so every
							// GetNextId call runs with all earlier views already added.
							kitchenView.Id = settings.KitchenViews.GetNextId();
							kitchenView.Name = kitchenDisplayEntity.Name;
							kitchenView.OrderCardBackgroundColor = kitchenDisplayEntity.OrderCardBackgroundColor
								?? new ColorInfo();
							kitchenView.OrderCardBorderColor = kitchenDisplayEntity.OrderCardBorderColor ?? new ColorInfo();
							kitchenView.OrderCardRecalledBorderColor = kitchenDisplayEntity.OrderCardRecalledBorderColor
								?? new ColorInfo( 255, 102, 102, 102 );
							kitchenView.BumpNumberColor = kitchenDisplayEntity.BumpNumberColor ?? new ColorInfo();
							kitchenView.BumpNumberFont = kitchenDisplayEntity.BumpNumberFont ?? new FontInfo();
							kitchenView.BumpNumberOpacity = kitchenDisplayEntity.BumpNumberOpacity;
							kitchenView.ColumnCount = kitchenDisplayEntity.ColumnCount ?? default( int );
							kitchenView.DestinationFont = kitchenDisplayEntity.DestinationFont ?? new FontInfo();
							kitchenView.DisplayMode = kitchenDisplayEntity.DisplayMode ?? default( Pos.KitchenDisplayMode );
							kitchenView.EditedItemsColor = kitchenDisplayEntity?.EditedItemsColor;
							kitchenView.EditingItemsColor = kitchenDisplayEntity?.EditingItemsColor;
							kitchenView.ItemNameDisplayMode = kitchenDisplayEntity.ItemNameDisplayMode ?? default( Pos.KitchenItemNameDisplayMode );
							kitchenView.MustFireItems = kitchenDisplayEntity.MustFireItems ?? default( bool );
							kitchenView.OrderItemFont = kitchenDisplayEntity.OrderItemFont ?? new FontInfo();
							kitchenView.QueueId = kitchenDisplayEntity.QueueId ?? default( int );
							kitchenView.RowCount = kitchenDisplayEntity.RowCount ?? default( int );
							kitchenView.ShowAvgTicketTimeForCurrentDayPart = kitchenDisplayEntity.ShowAvgTicketTimeForCurrentDayPart ?? default( bool );
							kitchenView.ShowDestinationInHeader = kitchenDisplayEntity.ShowDestinationInHeader ?? default( bool );
							kitchenView.ShowEmployeeNameOnOrder = kitchenDisplayEntity.ShowEmployeeNameOnOrder ?? default( bool );
							kitchenView.ShowOrderTotal = kitchenDisplayEntity.ShowOrderTotal ?? default( bool );
							kitchenView.ShowSeatInformation = kitchenDisplayEntity.ShowSeatInformation ?? default( bool );
							kitchenView.SkipLineBetweenItems = kitchenDisplayEntity.SkipLineBetweenItems ?? default( bool );
							kitchenView.ModifierItemColor = kitchenDisplayEntity.ModifierItemColor ?? new ColorInfo();
							kitchenView.SentItemColor = kitchenDisplayEntity.SentItemColor ?? new ColorInfo();
							kitchenView.HeldItemColor = kitchenDisplayEntity.HeldItemColor ?? new ColorInfo();
							kitchenView.VoidedItemColor = kitchenDisplayEntity.VoidedItemColor ?? new ColorInfo();
							kitchenView.UnsentItemColor = kitchenDisplayEntity.UnsentItemColor ?? new ColorInfo();

							// Links the terminal to its new view; later steps depend on this link
							// to find the view.
							kitchenDisplayEntity.PrimaryKitchenViewId = kitchenView.Id;
							settings.KitchenViews.Add( kitchenView );

							// Copies the terminal's KeypadId into PrimaryKeypadId.
							kitchenDisplayEntity.PrimaryKeypadId = kitchenDisplayEntity.KeypadId;
						} );
			}
		}

		/// <summary>
		/// For each non-deleted queue, fills the view list of each load-balance override from its
		/// kitchen displays. Each display maps to its terminal's primary view, and displays whose
		/// terminal or view is missing or deleted are dropped.
		/// </summary>
		private void UpdateKitchenDisplaysToKitchenViews( ILocationSettings settings )
		{
			settings.KitchenQueues?.Where(
				t => !t.Value.IsDeleted && t.Value.LoadBalanceOverrides.Any() )
				.ForEach( queue => queue.Value.LoadBalanceOverrides?.ForEach( loadBalance =>
					{
						// Overrides that already list views are left alone, so rerunning adds no
						// duplicates.
						if( loadBalance.KitchenViews.Any() )
						{
							return;
						}

						var kitchenDisplays = loadBalance.KitchenDisplays;
						if( kitchenDisplays == null )
						{
							return;
						}

						kitchenDisplays.ForEach(
							display =>
								{
									var kdt =
										settings.Terminals
											?.FirstOrDefault(
												t =>
													t.Value.TerminalType.Equals( TerminalType.Kitchen )
													&& !t.Value.IsDeleted
													&& t.Value.Id.Equals( display.Value.Id ) )
											.Value;
									if( kdt is KitchenTerminal kitchenDisplayEntity )
									{
										var kitchenView =
											settings.KitchenViews.FirstOrDefault(
												t =>
													t.Value.Id.Equals( kitchenDisplayEntity.PrimaryKitchenViewId )
													&& !t.Value.IsDeleted )
											.Value;

										if( kitchenView != null )
										{
											loadBalance.KitchenViews.Add( new KitchenQueueKitchenView
												{
													Id = kitchenView.Id,
													Name = kitchenView.Name,
													IsDeleted = kitchenView.IsDeleted,
												} );
										}
									}
								} );
					} ) );
		}

		/// <summary>
		/// Rewrites the parameter XML of reroute kitchen display buttons that lack a KitchenViewId.
		/// It keeps the terminal id and adds the terminal's primary view id, with defaults for the
		/// other attributes.
		/// </summary>
		private void UpdateRerouteKitchenDisplayButton( ILocationSettings settings )
		{
			var buttons = settings.Panels.Values.SelectMany( panel =>
					panel.Controls.Values.Where( control => control.ControlType == PanelControlType.Button
							&& ( (PanelButton)control ).Behavior == ButtonBehavior.RerouteKitchenDisplay )
						.OfType<PanelButton>() )
				.Where( button => !string.IsNullOrEmpty( button.BehaviorParameters ) );

			foreach( var button in buttons )
			{
				// Malformed parameter XML makes XDocument.Parse throw, which ends Execute at this
				// step.
				var xml = XDocument.Parse( button.BehaviorParameters );
				var root = xml.Root;
				if( root.Attribute( "KitchenViewId" )?.Value == null )
				{
					var element = new XElement( "RerouteKitchenDisplay" );

					string val = root.Attribute( "KitchenTerminalId" )?.Value;
					int tempId = 0;
					// If the terminal id is not an integer, neither KitchenTerminalId nor
					// KitchenViewId is written.
					if( int.TryParse( val, out tempId ) )
					{
						element.Add( new XAttribute( "KitchenTerminalId", tempId ) );

						var kd =
							settings.Terminals
								?.FirstOrDefault(
									t =>
										t.Value.TerminalType == TerminalType.Kitchen && !t.Value.IsDeleted
										&& t.Value.Id == tempId )
								.Value;
						if( kd != null )
						{
							var kdt = kd as KitchenTerminal;
							element.Add( new XAttribute( "KitchenViewId", kdt.PrimaryKitchenViewId ) );
						}
						else
						{
							// A terminal id with no matching live kitchen terminal gets view id 0.
							element.Add( new XAttribute( "KitchenViewId", 0 ) );
						}
					}

					var xmlPersistAtEndOfDay = root.Attribute( "PersistAtEndOfDay" )?.Value;
					// Absent or unparsable values fall back to No, Prompt to false and
					// ToKitchenQueueId to 0.
					var persistAtEndOfDay = PersistAtEndOfDay.No;
					if( Enum.TryParse( xmlPersistAtEndOfDay, out PersistAtEndOfDay outValue ) )
					{
						persistAtEndOfDay = outValue;
					}

					element.Add( new XAttribute( "PersistAtEndOfDay", persistAtEndOfDay ) );

					var xmlPrompt = root.Attribute( "Prompt" )?.Value;
					var prompt = false;
					if( bool.TryParse( xmlPrompt, out bool promptValue ) )
					{
						prompt = promptValue;
					}
					element.Add( new XAttribute( "Prompt", prompt ) );

					string xmlKitchenQueueId = root.Attribute( "ToKitchenQueueId" )?.Value;
					int kitchenQueueId = 0;
					if( int.TryParse( xmlKitchenQueueId, out int kTO ) )
					{
						kitchenQueueId = kTO;
					}

					element.Add( new XAttribute( "ToKitchenQueueId", kitchenQueueId ) );

					// Round-trips through RerouteKitchenDisplayParameters so the stored string is
					// in that type's own serialized form.
					var parameters = RerouteKitchenDisplayParameters.FromXml( element.ToString() );
					button.BehaviorParameters = parameters.ToXml();
					button.Behavior = ButtonBehavior.RerouteKitchenDisplay;

					this._changed = true;
				}
			}
		}

		/// <summary>
		/// Moves each kitchen sound's single DestinationId into its ValidDestinations list and
		/// gives unnamed sounds a name. Destination names are read from the XML's Destinations
		/// section.
		/// </summary>
		private void UpdateKitchenSounds(Options options, XmlReader xmlReader )
		{
			var destinations = xmlReader.ReadObjectDictionary<Destinations, int, Destination>( "Destinations", "Destination", d => d.Id );

			foreach( var ks in options.Kitchen.KitchenSounds )
			{
				if( ks.DestinationId != null )
				{
					// A DestinationId of 0 is left in place and does not limit destinations.
					if( ks.DestinationId != 0 )
					{
						ks.LimitDestinations = true;

						// Example: DestinationId 5 adds an entry with Id 5 and DestinationId 5,
						// sets LimitDestinations and clears DestinationId.
						ks.ValidDestinations.Add( new KitchenSoundDestination
						{
							Id = ks.DestinationId.Value,
							DestinationId = ks.DestinationId.Value
						} );

						ks.DestinationId = null;
					}
				}

				if( string.IsNullOrEmpty( ks.Name ) )
				{
					// Example: sound 3 with no matching destination becomes "Kitchen Sound 3". If
					// its first valid destination 5 is named Grill in the XML, it becomes "Grill",
					// and an Always trigger appends " - Always".
					ks.Name = $"Kitchen Sound {ks.Id}";

					if( ks.ValidDestinations.Any()
						&& destinations.ContainsKey( ks.ValidDestinations.First().Id ) )
					{
						ks.Name = destinations[ks.ValidDestinations.First().Id].Name;
					}

					// Other trigger types add no suffix.
					switch(ks.Trigger)
					{
						case TriggerPromptType.Always:
							ks.Name += " - Always";
							break;
						case TriggerPromptType.EmptyDisplaysOnly:
							ks.Name += " - Empty Displays Only";
							break;
					}
				}
			}
		}
		/// <summary>
		/// Replaces the EditSentItem behavior with EditSentItems on every panel button; it does not
		/// set _changed.
		/// </summary>
		private void RenameEditSentItem(ILocationSettings settings)
		{
			var buttons = settings.Panels.Values
								.SelectMany( i => i.Controls.Values)
								.Where(i => i.ControlType == PanelControlType.Button);

			foreach(PanelButton button in buttons)
			{
				if(button.Behavior == ButtonBehavior.EditSentItem)
				{
					button.Behavior = ButtonBehavior.EditSentItems;
				}
			}
		}
		/// <summary>
		/// Fills an empty SecureDevice on payment devices of one model that expose a ProcessorType
		/// property, choosing the value from the processor type. Devices with a value already, or
		/// with an unlisted processor type, keep what they have.
		/// </summary>
		private void UpdateProcessorSecureDeviceValue(ILocationSettings settings, XmlReader xmlReader)
		{
			var paymentDevices = settings.PaymentDevices.Values.Where(value => value.GetType().GetProperty("ProcessorType") != null && value.Model == PaymentDeviceModel.DatacapUSEmv).ToList();
			if(paymentDevices.Count() > 0)
			{
				foreach(PaymentDevice device in paymentDevices)
				{
					if(string.IsNullOrEmpty(device.SecureDevice))
					{
						switch(device.ProcessorType)
						{
							case PaymentDeviceProcessorType.ChasePaymentech:
								device.SecureDevice = "EMV_VX805_PAYMENTECH";
								break;
							case PaymentDeviceProcessorType.GlobalPaymentsInc:
								device.SecureDevice = "EMV_VX805_GLOBALPAY";
								break;
							case PaymentDeviceProcessorType.MercuryPaymentSystems:
								device.SecureDevice = "EMV_VX805_MERCURY";
								break;
							case PaymentDeviceProcessorType.DrameMexRapidConnect:
								device.SecureDevice = "EMV_VX805_RAPIDCONNECT";
								break;
							case PaymentDeviceProcessorType.HeartlandPaymentSystems:
								device.SecureDevice = "EMV_IPP320_HEARTLAND";
								break;
							case PaymentDeviceProcessorType.Tsys:
								device.SecureDevice = "EMV_VX805_TSYS";
								break;
							case PaymentDeviceProcessorType.Vantiv:
								device.SecureDevice = "EMV_VX805_VANTIV";
								break;
							case PaymentDeviceProcessorType.Worldpay:
								device.SecureDevice = "EMV_VX805_WORLDPAY";
								break;
						}
					}
				}
				// Set whenever at least one matching device exists, even if every one already had
				// a SecureDevice.
				this._changed = true;
			}
		}
		#endregion
	}
}
