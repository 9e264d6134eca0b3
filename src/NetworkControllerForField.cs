/*
 * Connects a game peer to the field game code. Each Service call pulls inbound events into
 * receiveEventList, sends the current outgoing command buffer with keep-alive pings and throttled
 * peer flushes, then dispatches events within a short time budget. Dispatch calls a typed handler
 * on the given FieldNetworkReceiver, parks the raw event in a per-topic queue that other code or
 * the Pop methods read, merges split transfers before reporting them, or drops the event. Outgoing
 * commands use two buffers: topSendBuffer is current from construction and after StartExitField,
 * and sendBuffer, shared with the walk and dealing controllers, is current after StartEnterField.
 */
namespace Briletro {
    public class NetworkControllerForField {
        /// <summary>
        /// Minimum gap, in seconds of unscaled time, between calls to the peer's FlushSendBuffer.
        /// With 0.1 the peer is flushed at most about ten times a second.
        /// </summary>
        private const float SendingInterval = 0.1f;
        /// <summary>
        /// Built in the constructor on sendBuffer. Dispatch fills its receiveBuffer with movement
        /// and field membership events, and the symbol visibility methods at the end of the class
        /// drive it.
        /// </summary>
        public NetworkControllerForWalk netWalk;

        /// <summary>
        /// Latest EnterBattle packet seen by dispatch. A newer one overwrites an older one that has
        /// not been popped yet.
        /// </summary>
        private EnterBattleEvent enterBattlePacket = null;
        /// <summary>
        /// Set by dispatch when an EnterBattle arrives and cleared by PopEnterBattleEvent, so each
        /// stored packet is handed out once. The packet reference itself stays in enterBattlePacket
        /// after the pop.
        /// </summary>
        private bool netBattleNeedNotify = false;
        /// <summary>
        /// Shares sendBuffer with netWalk, so this class's Service sends its commands only while
        /// sendBuffer is the current buffer.
        /// </summary>
        public NetworkControllerForDealing netDealing;

        /// <summary>
        /// Per-topic queues that FilterReceiveEvent fills with raw, undecoded events for other code
        /// to consume. This one holds the in-battle action, entrant, leaving, selection, raid
        /// information and resurrection events.
        /// </summary>
        public EventPacketQueue battleReceiveBuffer = new EventPacketQueue();
        /// <summary>
        /// Receives DealingState and DealingrRefusal events.
        /// </summary>
        public EventPacketQueue dealingReceiveBuffer = new EventPacketQueue();
        public NetworkControllerForDuel netPvPDuel = new NetworkControllerForDuel();
        /// <summary>
        /// Receives ApplyPvPBattle and ApplyPvPBattleInfo events.
        /// </summary>
        public EventPacketQueue pvpDuelReceiveBuffer = new EventPacketQueue();
        /// <summary>
        /// Holds EnterField, Location, Login, Logout and HouseExitForce events, which the Pop
        /// methods remove by event code.
        /// </summary>
        public EventPacketQueue topReceiveBuffer = new EventPacketQueue();
        /// <summary>
        /// Receives Chat and BondTalk events.
        /// </summary>
        public EventPacketQueue chatReceiveBuffer = new EventPacketQueue();
        /// <summary>
        /// Collects partner build-up values, level-ups, status, matching start, change and result,
        /// friend talk push notices and like notifications.
        /// </summary>
        public EventPacketQueue partyReceiveBuffer = new EventPacketQueue();

        /// <summary>
        /// Outgoing command buffer for in-field traffic. It is public, shared with netWalk and
        /// netDealing, and becomes current after StartEnterField.
        /// </summary>
        public NetworkCommandBuffer sendBuffer = new NetworkCommandBuffer();
        /// <summary>
        /// The single buffer that FlushSendBufferIfAfterInterval hands to the peer and pings on.
        /// Within this class it changes only in the constructor, StartEnterField and
        /// StartExitField.
        /// </summary>
        private NetworkCommandBuffer currentSendBuffer;
        /// <summary>
        /// Buffer for transition commands such as entering or replacing the field, exit
        /// acknowledgement and house room entry. The Send methods here write to it whichever buffer
        /// is current, but Service sends it only while it is current.
        /// </summary>
        private NetworkCommandBuffer topSendBuffer = new NetworkCommandBuffer();

        /// <summary>
        /// Set once in the constructor and possibly null. When it is null, Service does nothing and
        /// both status properties report false.
        /// </summary>
        private PeerConnection gamePeer;

        /// <summary>
        /// Raw inbound queue shared with the creator of this controller. Service fills it from the
        /// peer, and FilterReceiveEvent drains it from the head.
        /// </summary>
        public EventPacketQueue receiveEventList;
        /// <summary>
        /// Seconds without a successful send before the current buffer is asked to ping. For
        /// example, a send at 10.0 s means the first ping is requested on the first Service after
        /// 13.0 s.
        /// </summary>
        private const float KeepAliveInterval = 3.0f;
        /// <summary>
        /// Holds an absolute unscaledTime deadline, not an elapsed counter: the moment after which
        /// a ping is due. It starts at 0, so the first idle Service after startup already pings.
        /// </summary>
        private float sendQueueLastAddTimer;
        /// <summary>
        /// Holds the absolute unscaledTime after which the peer may be flushed again. Setting it to
        /// 0 makes the next Service flush the peer without waiting.
        /// </summary>
        private float photonSendQueueFlushTimer;

        /// <summary>
        /// True from InvisibleSymbolForStartBattle until VisibleForEndBattle or ClearSymbolInField.
        /// It stops the end of a cut-scene from showing symbols while a battle is still running.
        /// </summary>
        private bool inBattle;

        /// <summary>
        /// Accumulates the pieces of split inventory and item bag transfers. After each piece,
        /// dispatch asks it for a finished InventoryAllGetEvent and forwards it only when the
        /// result is non-null.
        /// </summary>
        private MergingInventoryDividedTransEvent mergingBuffer = new MergingInventoryDividedTransEvent();
        /// <summary>
        /// Dresser counterpart of mergingBuffer: it collects dresser and item dresser list pieces
        /// until a complete result can be popped.
        /// </summary>
        private MergingDresserDividedTransEvent mergingDresserBuffer = new MergingDresserDividedTransEvent();

        /// <summary>
        /// netWalk and netDealing are both bound to sendBuffer, while currentSendBuffer starts at
        /// topSendBuffer. Service therefore does not send their commands until StartEnterField
        /// switches buffers.
        /// </summary>
        public NetworkControllerForField(PeerConnection gamePeer, EventPacketQueue receiveEventList) {
            this.gamePeer = gamePeer;
            this.receiveEventList = receiveEventList;
            this.netWalk = new NetworkControllerForWalk(this.sendBuffer);
            this.netDealing = new NetworkControllerForDealing(this.sendBuffer);
            this.currentSendBuffer = this.topSendBuffer;
        }

        /// <summary>
        /// Each of these Pop methods removes one event of its code from topReceiveBuffer. They only
        /// see events that an earlier Service call has already moved there through dispatch.
        /// </summary>
        public EnterFieldEvent PopEnterFieldEvent() {
            return this.topReceiveBuffer.PopEventPacket<EnterFieldEvent>(EventCode.EnterField);
        }

        public LoginEvent PopLoginEvent() {
            return this.topReceiveBuffer.PopEventPacket<LoginEvent>(EventCode.Login);
        }

        public LogoutEvent PopLogoutEvent() {
            return this.topReceiveBuffer.PopEventPacket<LogoutEvent>(EventCode.Logout);
        }

        public LocationEvent PopLocationEvent() {
            return this.topReceiveBuffer.PopEventPacket<LocationEvent>(EventCode.Location);
        }

		/// <summary>
		/// HouseExitForce is also parked in topReceiveBuffer instead of reaching the receiver, so
		/// it is read here.
		/// </summary>
		public HouseExitForceEvent PopHouseExitForceEvent() {
			return this.topReceiveBuffer.PopEventPacket<HouseExitForceEvent>(EventCode.HouseExitForce);
        }

        /// <summary>
        /// Queued on topSendBuffer whatever the current buffer is. Zeroing the flush deadline makes
        /// the next Service flush the peer at once instead of waiting out the 0.1 s interval.
        /// </summary>
        public void SendEnterField(int readyMapId) {
            topSendBuffer.SendEnterField(readyMapId);
            photonSendQueueFlushTimer = 0;
        }

        /// <summary>
        /// Gets the same immediate flush as SendEnterField, for the acknowledgement of leaving the
        /// field.
        /// </summary>
        public void SendExitFieldAck() {
            topSendBuffer.SendExitFieldAck();
            photonSendQueueFlushTimer = 0;
        }

        /// <summary>
        /// This and the later top-buffer sends leave the flush deadline alone, so they reach the
        /// peer at the next regular throttled flush.
        /// </summary>
        public void SendReplaceField(int mapGameId, UnityEngine.Vector3 position, float rotationY) {
            topSendBuffer.SendReplaceField(mapGameId, position, rotationY);
        }

        public void SendSoloMode(SoloMode soloMode) {
            topSendBuffer.SendSoloMode(soloMode);
        }

        public void SendNewReplaceField(int MapPosId) {
            topSendBuffer.SendNewReplaceField(MapPosId);
        }

        public void SendTryEnterHouseRoom(int characterId, int roomId, int portalId) {
            topSendBuffer.SendTryEnterHouseRoom(characterId, roomId, portalId);
        }

        public void SendGroupBattleEnterBattleMapReq() {
            topSendBuffer.SendGroupBattleEnterBattleMapReq();
        }

        public void SendEnterRoom() {
            topSendBuffer.SendEnterRoom();
        }

        /// <summary>
        /// Goes to sendBuffer, not topSendBuffer, so Service sends it only once StartEnterField has
        /// made sendBuffer current.
        /// </summary>
        public void SendKPIAppStartStatesRequest(long appStartTime, long titleStartTime) {
            sendBuffer.SendKPIAppStartStatesReq(appStartTime, titleStartTime);
        }

        /// <summary>
        /// Returns the stored EnterBattle packet once per arrival and null otherwise. For example,
        /// after an EnterBattle is dispatched the first call returns it and a second call returns
        /// null until another one arrives. If two arrive between calls, only the later one is
        /// returned.
        /// </summary>
        public EnterBattleEvent PopEnterBattleEvent() {
            var result = (EnterBattleEvent)null;
            if (netBattleNeedNotify) {
                result = this.enterBattlePacket;
                netBattleNeedNotify = false;
            }
            return result;
        }

        /// <summary>
        /// Switches outgoing traffic to sendBuffer. Anything still in topSendBuffer stays there,
        /// and Service does not send it until StartExitField switches back.
        /// </summary>
        public void StartEnterField() {
            this.currentSendBuffer = sendBuffer;
        }

        /// <summary>
        /// Switches back to topSendBuffer. Any unsent in-field commands stay in sendBuffer until
        /// the next StartEnterField.
        /// </summary>
        public void StartExitField() {
            this.currentSendBuffer = topSendBuffer;
        }

        /// <summary>
        /// Runs once per Service and uses unscaled time, so a changed Unity time scale does not
        /// stretch the keep-alive or flush intervals.
        /// </summary>
        private void FlushSendBufferIfAfterInterval() {
            var time = UnityEngine.Time.unscaledTime;
            // Send reports whether it passed anything to the peer. A true result counts as
            // activity and pushes the keep-alive deadline 3 s ahead.
            if (this.currentSendBuffer.Send(this.gamePeer)) {
                this.sendQueueLastAddTimer = time + KeepAliveInterval;
            } else {
                // A ping is requested when nothing was sent and the deadline has passed. Only a
                // true Send result moves the deadline, so this branch runs again on every call
                // until a Send returns true.
                if (time > this.sendQueueLastAddTimer) {
                    this.currentSendBuffer.SendPing();
                }
            }

            // Peer flushing is throttled separately from buffering. For example, a flush at 5.00 s
            // allows the next one only after 5.10 s, however many commands were sent in between.
            if (time > this.photonSendQueueFlushTimer) {
                this.gamePeer.FlushSendBuffer();
                this.photonSendQueueFlushTimer = time + SendingInterval;
            }
        }

        /// <summary>
        /// Meant to be called repeatedly, and the order matters. Inbound data is pulled first, then
        /// outbound traffic is sent, then the freshly pulled events are dispatched. Commands that
        /// handlers queue during dispatch therefore wait for the next call's send step.
        /// </summary>
        public void Service(FieldNetworkReceiver receiver) {
            // With no peer there is nothing to receive, send or dispatch. Events already in
            // receiveEventList stay there.
            if (gamePeer == null) {
                return;
            }

            // While the peer is disconnecting or after the disconnect completes, the whole cycle
            // is skipped, including dispatch of events left in receiveEventList.
            if (gamePeer.Disconnecting || gamePeer.DisconnectCompleted) {
                return;
            }

            // Fills the shared list from the peer. Events left undispatched by an earlier
            // budget-limited pass are still in it.
            this.gamePeer.ReceiveBuffer(this.receiveEventList);
            this.FlushSendBufferIfAfterInterval();

            FilterReceiveEvent(this, receiver);
        }

        /// <summary>
        /// Realtime budget in seconds, 2 ms, for one dispatch pass.
        /// </summary>
        public const float PopEventLimitTime = 0.002f;
        /// <summary>
        /// Static, so the controller is passed in explicitly and its private merge buffers and
        /// battle fields are reached directly. Each pass peeks the head event's code, and every
        /// branch pops exactly that one event, so the list shrinks by one per pass. A branch that
        /// only peeked would leave the same event at the head.
        /// </summary>
        public static void FilterReceiveEvent(NetworkControllerForField netCtrl, FieldNetworkReceiver receiver) {
            // Uses realtimeSinceStartup, unlike the send timing, so the budget measures wall-clock
            // time spent dispatching.
            var receiveStartTime = UnityEngine.Time.realtimeSinceStartup;

            // The loop ends when the list is empty or when the time budget is used up, whichever
            // comes first.
            while (netCtrl.receiveEventList.EventList.Count > 0) {
                var eventCode = netCtrl.receiveEventList.PeekEventCode();
                switch (eventCode) {
                    // Pings only keep the connection alive and are dropped without any callback.
                    case EventCode.Ping: {
                            netCtrl.receiveEventList.PopEvent();
                            break;
                        }
					// From here on, most codes are decoded into their typed event with
					// PopEventPacket2 and handed straight to the matching receiver callback within
					// this same call.
					case EventCode.TraveledWorldMapList: {
							receiver.OnRecvTraveledWorldMapListEvent( netCtrl.receiveEventList.PopEventPacket2<TraveledWorldMapListEvent>() );
							break;
						}
					case EventCode.ComposeList: {												
							receiver.OnRecvComposeListEvent( netCtrl.receiveEventList.PopEventPacket2<ComposeListEvent>() );
						break;
					}
					case EventCode.ComposeStart: {						
						receiver.OnRecvComposeStartEvent(netCtrl.receiveEventList.PopEventPacket2<ComposeStartEvent>());
						break;
					}
					case EventCode.ComposeCancel: {
						receiver.OnRecvComposeCancelEvent(netCtrl.receiveEventList.PopEventPacket2<ComposeCancelEvent>());
						break;
					}															
					case EventCode.RecipeList: {												
							receiver.OnRecvRecipeListEvent( netCtrl.receiveEventList.PopEventPacket2<RecipeListEvent>() );
						break;
					}
					case EventCode.FishingList: {												
							receiver.OnRecvFishListEvent( netCtrl.receiveEventList.PopEventPacket2<FishingListEvent>() );
						break;
					}					
					case EventCode.FishingDiaryInfo: {												
							receiver.OnRecvFishingDiaryInfo( netCtrl.receiveEventList.PopEventPacket2<FishingDiaryInfoEvent>() );
						break;
					}
					case EventCode.BazarAccess: {
						receiver.OnRecvBazarAccessEvent( netCtrl.receiveEventList.PopEventPacket2<BazarAccessEvent>() );
						break;
					}
					case EventCode.BazarPersonalExhibition: {
						receiver.OnRecvBazarPersonalExhibitionEvent( netCtrl.receiveEventList.PopEventPacket2<BazarPersonalExhibitionEvent>() );
						break;
					}
					case EventCode.BazarTradeInPrice: {
						receiver.OnRecvBazarTradeInPriceEvent(netCtrl.receiveEventList.PopEventPacket2<BazarTradeInPriceEvent>());
						break;
					}
					case EventCode.BazarTradeIn: {
						receiver.OnRecvBazarTradeInEvent(netCtrl.receiveEventList.PopEventPacket2<BazarTradeInEvent>());
						break;
					}
					case EventCode.BazarTradeInFix: {
						receiver.OnRecvBazarTradeInFixEvent(netCtrl.receiveEventList.PopEventPacket2<BazarTradeInFixEvent>());
						break;
					}
					case EventCode.BazarExhibitItem: {
						receiver.OnRecvBazarExhibitItemEvent(netCtrl.receiveEventList.PopEventPacket2<BazarExhibitItemEvent>());
						break;
					}
					case EventCode.BazarExhibitItemFix: {
						receiver.OnRecvBazarExhibitItemFixEvent(netCtrl.receiveEventList.PopEventPacket2<BazarExhibitItemFixEvent>());
						break;
					}
					case EventCode.BazarExhibitCancel: {
						receiver.OnRecvBazarExhibitCancelEvent(netCtrl.receiveEventList.PopEventPacket2<BazarExhibitCancelEvent>());
						break;
					}
					case EventCode.BazarExhibitCancelFix: {
						receiver.OnRecvBazarExhibitCancelFixEvent(netCtrl.receiveEventList.PopEventPacket2<BazarExhibitCancelFixEvent>());
						break;
					}
					case EventCode.BazaeSearchItem: {
						receiver.OnRecvBazarSearchItemEvent(netCtrl.receiveEventList.PopEventPacket2<BazarSearchItemEvent>());
						break;
					}
					case EventCode.BazarExhibitBuy: {
						receiver.OnRecvBazarExhibitBuyEvent(netCtrl.receiveEventList.PopEventPacket2<BazarExhibitBuyEvent>());
						break;
					}
					case EventCode.BazarExhibitBuyFix: {
						receiver.OnRecvBazarExhibitBuyFixEvent(netCtrl.receiveEventList.PopEventPacket2<BazarExhibitBuyFixEvent>());
						break;
					}
					case EventCode.BazarCollectSoldPrice: {
						receiver.OnRecvBazarCollectSoldPriceEvent(netCtrl.receiveEventList.PopEventPacket2<BazarCollectSoldPriceEvent>());
						break;
					}
					case EventCode.BazarCollectSoldPriceFix: {
						receiver.OnRecvBazarCollectSoldPriceFixEvent(netCtrl.receiveEventList.PopEventPacket2<BazarCollectSoldPriceFixEvent>());
						break;
					}
					// BondContribution is decoded as BondContributionEvent but goes to
					// OnRecvBondLevelUpEvent, while BondContributionInfo goes to
					// OnRecvBondContributionEvent. Keep both pairs in step when changing either
					// side.
					case EventCode.BondContribution: {
						receiver.OnRecvBondLevelUpEvent(netCtrl.receiveEventList.PopEventPacket2<BondContributionEvent>());
						break;
					}
					case EventCode.BondContributionInfo: {
						receiver.OnRecvBondContributionEvent(netCtrl.receiveEventList.PopEventPacket2<BondContributionInfoEvent>());
						break;
					}
					case EventCode.BondExtend: {
						receiver.OnRecvBondExtendEvent(netCtrl.receiveEventList.PopEventPacket2<BondExtendEvent>());
						break;
					}
					case EventCode.BondCreate: {
						receiver.OnRecvBondCreateEvent(netCtrl.receiveEventList.PopEventPacket2<BondCreateEvent>());
						break;
					}
					case EventCode.BondInviteResponse: {
						receiver.OnRecvBondInviteResponseEvent(netCtrl.receiveEventList.PopEventPacket2<BondInviteResponseEvent>());
						break;
					}
					case EventCode.BondMyList: {
						receiver.OnRecvBondMyListEvent(netCtrl.receiveEventList.PopEventPacket2<BondMyListEvent>());
						break;
					}
					case EventCode.BondDetail: {
						receiver.OnRecvBondDetailEvent(netCtrl.receiveEventList.PopEventPacket2<BondDetailEvent>());
						break;
					}
					case EventCode.BondChangeActive: {
						receiver.OnRecvBondChangeActiveEvent(netCtrl.receiveEventList.PopEventPacket2<BondChangeActiveEvent>());
						break;
					}
					case EventCode.BondLeave: {
						receiver.OnRecvBondLeaveEvent(netCtrl.receiveEventList.PopEventPacket2<BondLeaveEvent>());
						break;
					}
					case EventCode.BondModifyRole: {
						receiver.OnRecvBondModifyRoleEvent(netCtrl.receiveEventList.PopEventPacket2<BondModifyRoleEvent>());
						break;
					}
					case EventCode.BondExpulsion: {
						receiver.OnRecvBondExplusionEvent(netCtrl.receiveEventList.PopEventPacket2<BondExplusionEvent>());
						break;
					}
					case EventCode.BondNoteMessageList: {
						receiver.OnRecvBondNoteMessageListEvent(netCtrl.receiveEventList.PopEventPacket2<BondNoteMessageListEvent>());
						break;
					}
					case EventCode.NoticeBoardGetLog: {
						receiver.OnRecvNoticeBoardGetLogEvent(netCtrl.receiveEventList.PopEventPacket2<NoticeBoardGetLogEvent>());
						break;
					}
					case EventCode.NoticeBoardPost: {
						receiver.OnRecvNoticeBoardPostEvent(netCtrl.receiveEventList.PopEventPacket2<NoticeBoardPostEvent>());
						break;
					}
					case EventCode.MyMood: {
						receiver.OnRecvMyMoodEvent(netCtrl.receiveEventList.PopEventPacket2<MyMoodEvent>());
						break;
					}
					case EventCode.AchievementMidList: {
						receiver.OnRecvAchievementMidListEvent(netCtrl.receiveEventList.PopEventPacket2<AchievementMidListEvent>());
						break;
					}
					case EventCode.AchievementCompleteList: {
						receiver.OnRecvAchievementCompleteListEvent(netCtrl.receiveEventList.PopEventPacket2<AchievementCompleteListEvent>());
						break;
					}
					case EventCode.AchievementGetReward: {
						receiver.OnRecvAchievementGetRewardEvent(netCtrl.receiveEventList.PopEventPacket2<AchievementGetRewardEvent>());
						break;
					}
					case EventCode.GachaList: {
						receiver.OnRecvGachaListEvent(netCtrl.receiveEventList.PopEventPacket2<GachaListEvent>());
						break;
					}
					case EventCode.GachaExec: {
						receiver.OnRecvGachaExecEvent(netCtrl.receiveEventList.PopEventPacket2<GachaExecEvent>());
						break;
					}
					case EventCode.BuyGacha: {
						receiver.OnRecvBuyGachaEvent(netCtrl.receiveEventList.PopEventPacket2<BuyGachaEvent>());
						break;
					}
					case EventCode.GachaAfterStatus: {
						receiver.OnRecvGachaAfterStatusEvent(netCtrl.receiveEventList.PopEventPacket2<GachaAfterStatusEvent>());
						break;
					}
					case EventCode.BuyStore: {
						receiver.OnRecvBuyStoreEvent(netCtrl.receiveEventList.PopEventPacket2<BuyStoreEvent>());
						break;
					}
					case EventCode.ReferenceThirdCurrencyShop: {
						receiver.OnRecvReferenceThirdCurrencyShopEvent(netCtrl.receiveEventList.PopEventPacket2<ReferenceThirdCurrencyShopEvent>());
						break;
					}
					case EventCode.BuyThirdCurrencyShop: {
						receiver.OnRecvBuyThirdCurrencyShopEvent(netCtrl.receiveEventList.PopEventPacket2<BuyThirdCurrencyShopEvent>());
						break;
					}
					case EventCode.FriendTalkList: {
						receiver.OnRecvFriendTalkListEvent(netCtrl.receiveEventList.PopEventPacket2<FriendTalkListEvent>());
						break;
					}
					case EventCode.PossibleJobQuestList: {
						receiver.OnRecvPossibleJobQuestListEvent(netCtrl.receiveEventList.PopEventPacket2<PossibleJobQuestListEvent>());
						break;
					}
					case EventCode.JobList: {
						receiver.OnRecvJobListEvent(netCtrl.receiveEventList.PopEventPacket2<JobListEvent>());
						break;
					}
					case EventCode.OtherMood: {
						receiver.OnRecvOtherMoodEvent(netCtrl.receiveEventList.PopEventPacket2<OtherMoodEvent>());
						break;
					}
					case EventCode.BuildUp: {
						receiver.OnRecvBuildUpEvent(netCtrl.receiveEventList.PopEventPacket2<BuildUpEvent>());
						break;
					}
					case EventCode.EquipLevelLimitBreak: {
						receiver.OnRecvLimitBreakEvent(netCtrl.receiveEventList.PopEventPacket2<EquipLevelLimitBreakEvent>());
						break;
					}
					case EventCode.PartnerBuildUp: {
						receiver.OnRecvPartnerBuildUpEvent(netCtrl.receiveEventList.PopEventPacket2<PartnerBuildUpEvent>());
						break;
					}
					case EventCode.PartnerLimitBreak: {
						receiver.OnRecvPartnerLimitBreakEvent(netCtrl.receiveEventList.PopEventPacket2<PartnerBuildUpLimitBreakEvent>());
						break;
					}
					case EventCode.PartnerBuildReset: {
						receiver.OnRecvPartnerBuildResetEvent(netCtrl.receiveEventList.PopEventPacket2<PartnerBuildResetEvent>());
						break;
					}
					case EventCode.ChannelCreate: {
						receiver.OnRecvCreateChannelEvent(netCtrl.receiveEventList.PopEventPacket2<ChannelCreateEvent>());
						break;
					}
					case EventCode.ChannelSelect: {
						receiver.OnRecvChannelSelectEvent(netCtrl.receiveEventList.PopEventPacket2<ChannelSelectEvent>());
						break;
					}
					case EventCode.SetHomePoint: {
						receiver.OnRecvSetHomePointEvent(netCtrl.receiveEventList.PopEventPacket2<SetHomePointEvent>());
						break;
					}
					case EventCode.QuestOperation: {
						receiver.OnRecvQuestOperationEvent(netCtrl.receiveEventList.PopEventPacket2<QuestOperationEvent>());
						break;
					}
					case EventCode.Trade: {
						receiver.OnRecvTradeEvent(netCtrl.receiveEventList.PopEventPacket2<TradeEvent>());
						break;
					}
					case EventCode.InventoryUpdate: {
						receiver.OnRecvInventoryUpdateEvent(netCtrl.receiveEventList.PopEventPacket2<InventoryUpdateEvent>());
						break;
					}
					case EventCode.FieldBuffList: {
						receiver.OnRecvFieldBuffListEvent(netCtrl.receiveEventList.PopEventPacket2<FieldBuffListEvent>());
						break;
					}
					case EventCode.FieldBuffStart: {
						receiver.OnRecvFieldBuffStartEvent(netCtrl.receiveEventList.PopEventPacket2<FieldBuffStartEvent>());
						break;
					}
					case EventCode.AchievementInfo: {
						receiver.OnRecvAchievementInfoEvent(netCtrl.receiveEventList.PopEventPacket2<AchievementInfoEvent>());
						break;
					}
					case EventCode.ManyPartnerActions: {
						receiver.OnRecvManyPartnerActionsEvent(netCtrl.receiveEventList.PopEventPacket2<ManyPartnerActionsEvent>());
						break;
					}
					case EventCode.SoloMode: {
						receiver.OnRecvSoloModeEvent(netCtrl.receiveEventList.PopEventPacket2<SoloModeEvent>());
						break;
					}
					case EventCode.InventoryAllGet: {
						receiver.OnRecvInventoryAllGetEvent(netCtrl.receiveEventList.PopEventPacket2<InventoryAllGetEvent>());
						break;
					}
					// Split transfer: the piece goes into mergingBuffer, and a result is passed on
					// only when the buffer yields a complete one, through the same callback that a
					// single InventoryAllGet uses. A piece of an unfinished transfer produces no
					// callback.
					case EventCode.InventoryDividedTrans: {
						netCtrl.mergingBuffer.OnRecvInventoryDividedTransEvent(netCtrl.receiveEventList.PopEventPacket2<InventoryDividedTransEvent>());
						var inventoryAllGetEvent = netCtrl.mergingBuffer.PopInventoryAllGetEvent();
						if (inventoryAllGetEvent != null) receiver.OnRecvInventoryAllGetEvent(inventoryAllGetEvent);
						break;
					}
					// Item bag pieces feed the same mergingBuffer as inventory pieces and can
					// complete the same InventoryAllGetEvent.
					case EventCode.ItemBagDividedTrans: {
							netCtrl.mergingBuffer.OnRecvItemBagDividedTransEvent( netCtrl.receiveEventList.PopEventPacket2<ItemBagDividedTransEvent>() );
							var inventoryAllGetEvent = netCtrl.mergingBuffer.PopInventoryAllGetEvent();
							if( inventoryAllGetEvent != null ) receiver.OnRecvInventoryAllGetEvent( inventoryAllGetEvent );
							break;
					}
					case EventCode.CouponAllGet: {
						receiver.OnRecvCouponAllGetEvent(netCtrl.receiveEventList.PopEventPacket2<CouponAllGetEvent>());
						break;
					}
					case EventCode.StoryProgress: {
						receiver.OnRecvStoryProgressEvent(netCtrl.receiveEventList.PopEventPacket2<StoryProgressEvent>());
						break;
					}
					case EventCode.PartyMemberChanged: {
						receiver.OnRecvPartyMemberChangedEvent(netCtrl.receiveEventList.PopEventPacket2<PartyMemberChangedEvent>());
						break;
					}
					case EventCode.FriendCollection: {
						receiver.OnRecvFriendCollectionEvent(netCtrl.receiveEventList.PopEventPacket2<FriendCollectionEvent>());
						break;
					}
					case EventCode.BondGetActive: {
						receiver.OnRecvBondGetActiveEvent(netCtrl.receiveEventList.PopEventPacket2<BondGetActiveEvent>());
						break;
					}
					case EventCode.CollectedStamp: {
						receiver.OnRecvCollectedStampEvent(netCtrl.receiveEventList.PopEventPacket2<CollectedStampEvent>());
						break;
					}
					case EventCode.DeliveryBox: {
						receiver.OnRecvDeliveryBoxEvent(netCtrl.receiveEventList.PopEventPacket2<ReferenceDeliveryBoxEvent>());
						break;
					}
					case EventCode.ScenarioInput: {
						receiver.OnRecvScenarioInputEvent(netCtrl.receiveEventList.PopEventPacket2<ScenarioInputEvent>());
						break;
					}
					case EventCode.PartnerActions: {
						receiver.OnRecvPartnerActionsEvent(netCtrl.receiveEventList.PopEventPacket2<PartnerActionsEvent>());
						break;
					}
					case EventCode.PartnerActionsBigData: {
						receiver.OnRecvPartnerActionsBigDataEvent(netCtrl.receiveEventList.PopEventPacket2<PartnerActionsBigDataEvent>());
						break;
					}
					case EventCode.PartnerFavorAbility: {
						receiver.OnRecvPartnerFavorAbilityEvent(netCtrl.receiveEventList.PopEventPacket2<PartnerFavorAbilityEvent>());
						break;
					}
					case EventCode.FriendDifference: {
						receiver.OnRecvFriendDifferenceEvent(netCtrl.receiveEventList.PopEventPacket2<FriendDifferenceEvent>());
						break;
					}
					case EventCode.FriendRefusal: {
						receiver.OnRecvFriendRefusalEvent(netCtrl.receiveEventList.PopEventPacket2<FriendRefusalEvent>());
						break;
					}
					case EventCode.NumberDeliveryBox: {
						receiver.OnRecvNumberDeliveryBoxEvent(netCtrl.receiveEventList.PopEventPacket2<NumberDeliveryBoxEvent>());
						break;
					}
					case EventCode.HomePointInfo: {
						receiver.OnRecvHomePointInfoEvent(netCtrl.receiveEventList.PopEventPacket2<HomePointInfoEvent>());
						break;
					}
					case EventCode.AssistantApplication: {
						receiver.OnRecvAssistantApplicationEvent(netCtrl.receiveEventList.PopEventPacket2<AssistantApplicationEvent>());
						break;
					}
					case EventCode.AssistantMatching: {
						receiver.OnRecvAssistantMatchingEvent(netCtrl.receiveEventList.PopEventPacket2<AssistantMatchingEvent>());
						break;
					}
					case EventCode.AssistantTargetBattleFinished: {
						receiver.OnRecvAssistantTargetBattleFinishedEvent(netCtrl.receiveEventList.PopEventPacket2<AssistantTargetBattleFinishedEvent>());
						break;
					}
					case EventCode.BondNoteMessageInfo: {
						receiver.OnRecvBondTalkPushNoticeEvent(netCtrl.receiveEventList.PopEventPacket2<BondNoteMessageInfoEvent>());
						break;
					}
					case EventCode.NpcPc: {
						receiver.OnRecvNpcPcEvent(netCtrl.receiveEventList.PopEventPacket2<NpcPcEvent>());
						break;
					}
					case EventCode.RaidAnnounceEvent: {
						receiver.OnRecvRaidAnnounceEvent(netCtrl.receiveEventList.PopEventPacket2<RaidAnnounceEvent>());
						break;
					}
					case EventCode.RaidListCountReq: {
						receiver.OnRecvRaidListCountEvent(netCtrl.receiveEventList.PopEventPacket2<RaidListCountEvent>());
						break;
					}
					case EventCode.RaidRankingReq: {
						receiver.OnRecvRaidRankingEvent(netCtrl.receiveEventList.PopEventPacket2<RaidRankingEvent>());
						break;
					}
					case EventCode.RaidRewardReq: {
						receiver.OnRecvRaidRewardEvent(netCtrl.receiveEventList.PopEventPacket2<RaidRewardEvent>());
						break;
					}
					case EventCode.NpcShopCharge: {
						receiver.OnRecvNpcShopChargeEvent(netCtrl.receiveEventList.PopEventPacket2<NpcShopChargeEvent>());
						break;
					}
					case EventCode.OpenJewelAttachment: {
						receiver.OnRecvOpenJewelAttachmentEvent(netCtrl.receiveEventList.PopEventPacket2<OpenJewelAttachmentEvent>());
						break;
					}
					case EventCode.SetJewel: {
						receiver.OnRecvSetJewelEvent(netCtrl.receiveEventList.PopEventPacket2<SetJewelEvent>());
						break;
					}
					case EventCode.RefiningJewel: {
						receiver.OnRecvRefiningJewelEvent(netCtrl.receiveEventList.PopEventPacket2<RefiningJewelEvent>());
						break;
					}
					case EventCode.RefiningJewelSuccessRate: {
						receiver.OnRecvRefiningJewelSuccessRateEvent(netCtrl.receiveEventList.PopEventPacket2<RefiningJewelSuccessRateEvent>());
						break;
					}
					case EventCode.SurpriseItemPresent: {
						receiver.OnRecvSurpriseItemPresentInfoEvent(netCtrl.receiveEventList.PopEventPacket2<SurpriseItemPresentInfoEvent>());
						break;
					}
					case EventCode.BoxGachaItemGet: {
						receiver.OnRecvBoxGachaItemGetEvent(netCtrl.receiveEventList.PopEventPacket2<BoxGachaItemGetEvent>());
						break;
					}
					case EventCode.BoxGachaReset: {
						receiver.OnRecvBoxGachaResetEvent(netCtrl.receiveEventList.PopEventPacket2<BoxGachaResetEvent>());
						break;
					}
					case EventCode.BoxGachaItemList: {
						receiver.OnRecvBoxGachaItemListEvent(netCtrl.receiveEventList.PopEventPacket2<BoxGachaItemListEvent>());
						break;
					}
					case EventCode.PartyList: {
						receiver.OnRecvPartyListEvent(netCtrl.receiveEventList.PopEventPacket2<PartyListEvent>());
						break;
					}
					case EventCode.PartyLeave: {
						receiver.OnRecvPartyLeaveEvent(netCtrl.receiveEventList.PopEventPacket2<PartyLeaveEvent>());
						break;
					}
					case EventCode.PartyInvite: {
						receiver.OnRecvPartyInviteEvent(netCtrl.receiveEventList.PopEventPacket2<PartyInviteEvent>());
						break;
					}
					case EventCode.PartyJoin: {
						receiver.OnRecvPartyJoinEvent(netCtrl.receiveEventList.PopEventPacket2<PartyJoinEvent>());
						break;
					}
					case EventCode.PartyInfo: {
						receiver.OnRecvPartyInfoEvent(netCtrl.receiveEventList.PopEventPacket2<PartyInfoEvent>());
						break;
					}
					case EventCode.ItemProperty: {
						receiver.OnRecvItemPropertyEvent(netCtrl.receiveEventList.PopEventPacket2<ItemPropertyEvent>());
						break;
					}
					case EventCode.BondDonationPoint: {
						receiver.OnRecvBondDonationPointEvent(netCtrl.receiveEventList.PopEventPacket2<BondDonationPointEvent>());
						break;
					}
					case EventCode.BondBuffList: {
						receiver.OnRecvBondBuffListEvent(netCtrl.receiveEventList.PopEventPacket2<BondBuffListEvent>());
						break;
					}
					case EventCode.CheckUserCource: {
						receiver.OnRecvCheckUserCourceEvent(netCtrl.receiveEventList.PopEventPacket2<CheckUserCourceEvent>());
						break;
					}
					case EventCode.AlstLottery: {
						receiver.OnRecvAlstLotteryEvent(netCtrl.receiveEventList.PopEventPacket2<AlstLotteryEvent>());
						break;
					}
					case EventCode.EquipAwaken: {
						receiver.OnRecvEquipAwakenEvent(netCtrl.receiveEventList.PopEventPacket2<EquipAwakenEvent>());
						break;
					}
					case EventCode.EquipTemplate: {
						receiver.OnRecvEquipTemplate(netCtrl.receiveEventList.PopEventPacket2<EquipTemplateEvent>());
						break;
					}
					// Not decoded here. The raw event is moved to chatReceiveBuffer, so no
					// receiver callback fires for chat.
					case EventCode.Chat:
					case EventCode.BondTalk: {
							netCtrl.chatReceiveBuffer.Add(netCtrl.receiveEventList.PopEvent());
							break;
						}
					// These notifications are parked raw in partyReceiveBuffer for later reading
					// rather than sent to the receiver.
					case EventCode.PartnerBuildUpValue:
					case EventCode.LevelUp:
					case EventCode.Status:
					case EventCode.MatchingStart:
					case EventCode.MatchingChanged:
					case EventCode.MatchingResult:
					case EventCode.FriendTalkPushNotice:
					case EventCode.LikeNotify: {
							netCtrl.partyReceiveBuffer.Add(netCtrl.receiveEventList.PopEvent());
							break;
						}
					// Dealing events are parked raw for code that reads dealingReceiveBuffer.
					case EventCode.DealingState:
					case EventCode.DealingrRefusal: {
							netCtrl.dealingReceiveBuffer.Add(netCtrl.receiveEventList.PopEvent());
							break;
						}
					case EventCode.BondInvite: {
							receiver.OnRecvBondInviteEvent( netCtrl.receiveEventList.PopEventPacket2<BondInviteEvent>() );
							break;
						}
					case EventCode.BondConfirm: {
							receiver.OnRecvBondConfirmEvent( netCtrl.receiveEventList.PopEventPacket2<BondConfirmEvent>() );
							break;
						}
                    // Movement and field membership events go to the walk controller's own queue.
                    // ExitField is queued first and then also reported to the receiver, so the
                    // walk queue already holds it when OnRecvExitFieldEvent runs.
                    case EventCode.FieldEntrant:
                    case EventCode.FieldLeaving:
                    case EventCode.Move:
                    case EventCode.EntrantBattleChanged:
                    case EventCode.AbleToEnterBattle:
                    case EventCode.ExitField:
                    case EventCode.ReplaceField: {
                            netCtrl.netWalk.receiveBuffer.Add(netCtrl.receiveEventList.PopEvent());
                            if (eventCode == EventCode.ExitField) {
                                receiver.OnRecvExitFieldEvent();
                            }
                            break;
                        }
                    // Battle events are parked raw in battleReceiveBuffer, in arrival order, for
                    // the battle side to process.
                    case EventCode.Action:
                    case EventCode.BattleEntrant:
                    case EventCode.BattleLeaving:
                    case EventCode.ExitBattle:
                    case EventCode.BattleSelect:
                    case EventCode.ActionFinished:
                    case EventCode.RaidInfomation:
                    case EventCode.ResurrectionChoices:
                    case EventCode.ResurrectionChoicesReply: {
                            netCtrl.battleReceiveBuffer.Add(netCtrl.receiveEventList.PopEvent());
                            break;
                        }
                    // Not queued. Only the latest packet is kept for PopEnterBattleEvent, and the
                    // flag marks it as not yet handed out.
                    case EventCode.EnterBattle: {
                            var enterBattlePacket = netCtrl.receiveEventList.PopEventPacket2<EnterBattleEvent>();
                            netCtrl.enterBattlePacket = enterBattlePacket;
                            netCtrl.netBattleNeedNotify = true;
                            break;
                        }
                    // Parked raw for the Pop methods at the top of the class, which take them out
                    // by code.
                    case EventCode.EnterField:
                    case EventCode.Location:
                    case EventCode.Login:
                    case EventCode.Logout: {
						netCtrl.topReceiveBuffer.Add(netCtrl.receiveEventList.PopEvent());
						break;
						}
					// PvP application events are parked raw in pvpDuelReceiveBuffer.
					case EventCode.ApplyPvPBattle:
					case EventCode.ApplyPvPBattleInfo: {
						netCtrl.pvpDuelReceiveBuffer.Add(netCtrl.receiveEventList.PopEvent());
						break;
						}
					case EventCode.ItemStorageListPage: {
						receiver.OnItemStorageListPageEvent(netCtrl.receiveEventList.PopEventPacket2<ItemStorageListPageEvent>());
							break;
                        }
					case EventCode.ItemStorageNum: {
						receiver.OnItemStorageNumEvent(netCtrl.receiveEventList.PopEventPacket2<ItemStorageNumEvent>());
							break;
						}
					case EventCode.BondApplicationApproval: {
						receiver.OnRecvBondApplicationApprovalEvent(netCtrl.receiveEventList.PopEventPacket2<BondApplicationApprovalEvent>());
						break;
						}
					case EventCode.BondApplication: {
						receiver.OnRecvBondApplicationEvent(netCtrl.receiveEventList.PopEventPacket2<BondApplicationEvent>());
						break;
						}
					case EventCode.BondApplicationReference: {
						receiver.OnRecvBondApplicationReferenceEvent(netCtrl.receiveEventList.PopEventPacket2<BondApplicationReferenceEvent>());
						break;
						}
					case EventCode.BondRecruitment: {
						receiver.OnRecvBondRecruitmentEvent(netCtrl.receiveEventList.PopEventPacket2<BondRecruitmentEvent>());
						break;
						}
					// BondRecruitment2 decodes to BondRecruitmentEvent2 but calls the same handler
					// name as BondRecruitment, relying on a receiver overload that takes that
					// type.
					case EventCode.BondRecruitment2: {
						receiver.OnRecvBondRecruitmentEvent(netCtrl.receiveEventList.PopEventPacket2<BondRecruitmentEvent2>());
						break;
						}
					case EventCode.BondRecruitmentReference: {
						receiver.OnRecvBondRecruitmentReferenceEvent(netCtrl.receiveEventList.PopEventPacket2<BondRecruitmentReferenceEvent>());
						break;
						}
					case EventCode.AutoBondInvite: {
						receiver.OnRecvAutoBondInviteEvent(netCtrl.receiveEventList.PopEventPacket2<AutoBondInviteEvent>());
						break;
						}


					case EventCode.RoomsData: {
							receiver.OnRecvHousingRoomsDataEvent( netCtrl.receiveEventList.PopEventPacket2<HousingRoomsDataEvent>() );
							break;
						}
					case EventCode.HousingCreateRoom: {
							receiver.OnRecvHousingCreateRoomEvent( netCtrl.receiveEventList.PopEventPacket2<HousingCreateRoomEvent>() );
							break;
						}
					case EventCode.HousingDeleteRoom: {
							receiver.OnRecvHousingDeleteRoomEvent( netCtrl.receiveEventList.PopEventPacket2<HousingDeleteRoomEvent>() );
							break;
						}
					case EventCode.HousingReplaceRoom: {
							receiver.OnRecvHousingReplaceRoomEvent( netCtrl.receiveEventList.PopEventPacket2<HousingReplaceRoomEvent>() );
							break;
						}
					case EventCode.HousingFixEditRoom: {
							receiver.OnRecvHousingFixEditRoomEvent( netCtrl.receiveEventList.PopEventPacket2<HousingFixEditRoomEvent>() );
							break;
						}
					case EventCode.TryEnterHouseRoom: {
							receiver.OnRecvTryEnterHouseRoomEvent( netCtrl.receiveEventList.PopEventPacket2<TryEnterHouseRoomEvent>() );
							break;
						}
					case EventCode.EnterRoom: {
							receiver.OnRecvEnterRoomEvent( netCtrl.receiveEventList.PopEventPacket2<EnterRoomEvent>() );
							break;
						}
                    case EventCode.HousingRoomDividedTrans: {
                            receiver.OnRecvHousingRoomDividedTransEvent(netCtrl.receiveEventList.PopEventPacket2<HousingRoomDividedTransEvent>());
							break;
						}
					case EventCode.SearchRoomList: {
							receiver.OnRecvSearchRoomListEvent( netCtrl.receiveEventList.PopEventPacket2<SearchRoomListEvent>() );
							break;
						}
					case EventCode.HousingItemList: {
							receiver.OnRecvHousingItemListEvent( netCtrl.receiveEventList.PopEventPacket2<HousingItemListEvent>() );
							break;
                        }
					// Like the top-level transition events, this is parked in topReceiveBuffer and
					// read through PopHouseExitForceEvent.
					case EventCode.HouseExitForce: {
							netCtrl.topReceiveBuffer.Add( netCtrl.receiveEventList.PopEvent() );
							break;
						}
                    case EventCode.HousingFlagList: {
                            receiver.OnRecvHousingFlagListEvent(netCtrl.receiveEventList.PopEventPacket2<HousingFlagListEvent>());
                            break;
                        }
					case EventCode.HousingFlagUnLock: {
							receiver.OnRecvHousingFlagUnLockEvent( netCtrl.receiveEventList.PopEventPacket2<HousingFlagUnLockEvent>() );
							break;
                        }
					case EventCode.HousingFavorite: {
							receiver.OnRecvHousingFavoriteEvent( netCtrl.receiveEventList.PopEventPacket2<HousingFavoriteEvent>() );
							break;
                        }	
					case EventCode.ItemDresserMove: {
							receiver.OnRecvItemDresserMoveEvent( netCtrl.receiveEventList.PopEventPacket2<ItemDresserMoveEvent>() );
							break;
                        }					
					// Dresser pieces are merged in mergingDresserBuffer. When a piece completes a
					// result, that result goes to OnRecvDresserItemListEvent.
					case EventCode.DresserDividedTrans: {
							netCtrl.mergingDresserBuffer.OnRecvDresserDividedTransEvent( netCtrl.receiveEventList.PopEventPacket2<DresserDividedTransEvent>() );
							var getEvent = netCtrl.mergingDresserBuffer.PopInventoryAllGetEvent();
							if( getEvent != null ) receiver.OnRecvDresserItemListEvent( getEvent );
							break;
						}
					// Item dresser list pieces share mergingDresserBuffer with DresserDividedTrans
					// pieces, so either kind can complete the merged result.
					case EventCode.ItemDresserDividedList: {
							netCtrl.mergingDresserBuffer.OnRecvItemDresserListDividedTransEvent( netCtrl.receiveEventList.PopEventPacket2<ItemDresserListDividedTransEvent>() );
							var getEvent = netCtrl.mergingDresserBuffer.PopInventoryAllGetEvent();
							if( getEvent != null ) receiver.OnRecvDresserItemListEvent( getEvent );
							break;
						}
					case EventCode.GroupFinderMatching: {
							receiver.OnRecvGroupFinderEvent( netCtrl.receiveEventList.PopEventPacket2<GroupFinderEvent>() );
							break;
						}
					case EventCode.GroupBattle: {
							receiver.OnRecvGroupBattleEvent( netCtrl.receiveEventList.PopEventPacket2<GroupBattleEvent>() );
							break;
						}
                    case EventCode.CasinoBlackjack: {
                        receiver.OnRecvCasinoBlackjackEvent(netCtrl.receiveEventList.PopEventPacket2<CasinoBlackjackEvent>());
                        break;
                    }
					case EventCode.CasinoRoulette: {
                        receiver.OnRecvCasinoRouletteEvent(netCtrl.receiveEventList.PopEventPacket2<CasinoRouletteEvent>());
                        break;
                    }
					case EventCode.CasinoNumbers: {
                        receiver.OnRecvCasinoNumbersEvent(netCtrl.receiveEventList.PopEventPacket2<CasinoNumbersEvent>());
                        break;
                    }
                    case EventCode.AlstCardBattle: {
						receiver.OnRecvAlstCardBattleEvent(netCtrl.receiveEventList.PopEventPacket2<AlstCardBattleEvent>());
						break;
					}
					case EventCode.CharacterRide: {
							receiver.OnRecvCharacterRideEvent( netCtrl.receiveEventList.PopEventPacket2<CharacterRideEvent>() );
							break;
						}
					case EventCode.CommunityContactBlock: {
							receiver.OnRecvFriendBlockEvent( netCtrl.receiveEventList.PopEventPacket2<CommunityContactBlockEvent>() );
							break;
						}
                    // Unhandled codes are popped and discarded, so the loop never stalls on an
                    // event that no branch handles.
                    default: {
                            netCtrl.receiveEventList.PopEvent();
                            break;
                        }
                }

                // The budget is checked after handling, so a non-empty list gets at least one
                // event dispatched per call, even if that event alone takes more than 2 ms. For
                // example, at 0.8 ms per event the elapsed time reaches 0.8, 1.6 and then 2.4 ms,
                // so three events are handled and the rest wait for the next Service.
                if (UnityEngine.Time.realtimeSinceStartup - receiveStartTime >= PopEventLimitTime) {
                    break;
                }
            }
        }

		/// <summary>
		/// Returns false when there is no peer, so a controller built without a connection never
		/// reports an error; otherwise returns the peer's flag.
		/// </summary>
		public bool ErrorHasOccurred {
            get {
                if (gamePeer == null) {
                    return false;
                }
                return this.gamePeer.ErrorHasOccurred;
            }
        }

        /// <summary>
        /// Returns false when there is no peer; otherwise returns the peer's own connection state.
        /// </summary>
        public bool IsConnect {
            get {
                if (gamePeer == null) {
                    return false;
                }
                return this.gamePeer.IsConnect;
            }
        }

        /// <summary>
        /// Marks the battle before hiding symbols, so a cut-scene that ends during this battle does
        /// not show them again.
        /// </summary>
        public void InvisibleSymbolForStartBattle() {
            inBattle = true;
            netWalk.Invisible();
        }

        /// <summary>
        /// Clears the battle flag and shows the symbols again, whether or not a cut-scene hid them
        /// in the meantime.
        /// </summary>
        public void VisibleForEndBattle() {
            inBattle = false;
            netWalk.Visible();
        }

        /// <summary>
        /// Also clears the battle flag, so a later VisibleSymbolForEndCutScene is free to show
        /// symbols again.
        /// </summary>
        public void ClearSymbolInField() {
            inBattle = false;
            netWalk.ClearSymbol();
        }

        /// <summary>
        /// Hides symbols without touching inBattle. The matching end call checks inBattle to decide
        /// whether to undo the hiding.
        /// </summary>
        public void InvisibleSymbolForStartCutScene() {
            netWalk.Invisible();
        }

        /// <summary>
        /// For example, if a battle starts and then a cut-scene starts and ends, the symbols stay
        /// hidden until VisibleForEndBattle.
        /// </summary>
        public void VisibleSymbolForEndCutScene() {
            if (this.inBattle == false) {
                netWalk.Visible();
            }
        }
    }
}
