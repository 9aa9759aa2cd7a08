/*
 * Runs one battle screen. When the view reports ready, it builds the 3D battlefield and a hidden
 * result dialog, plays the soldiers' entrance, then steps a Fight simulation in a coroutine. Each
 * behaviour goes to the acting SoldierView until a winner is set, and then the result dialog is
 * shown and buttons take over. State is shared through the GameStatusVO and MyInfoVo fetched in
 * OnRegister, the static BattleSpace and battleBackGround roots, and the global Time.timeScale,
 * which setTimeScale changes and OnRemove puts back to 1. Notifications drive skill and formation
 * banners, buff icons, the round counter and byte-message replies, while OnObjectTweenOver chains
 * multi-stage animations by reading byte stage fields set when each tween was started. Most exits
 * tear down with doDestory, RemoveMediator and a camera clear-flag notification before opening
 * another screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using PureMVC.Interfaces;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
	/*
	 * 战斗场景视图
	*/
	
	public class BattleFieldMediator : Assets.valdaren.framework.impl.ValdarenMediator
	{
		/// <summary>
		/// Registered name of this mediator; the exit paths pass it to RemoveMediator to take this
		/// mediator out when leaving the battle.
		/// </summary>
		public const string MEDIATOR_NAME = "MEDIATOR_BattleFieldMediator";
		//---------------------------------------------------------------------
		public const string SHOW_ALL_SOLDIER						= "SHOW_ALL_SOLDIER";
		/// <summary>
		/// Names of notifications handled below; HandleNotification matches on the string values,
		/// so senders must use these constants rather than retyping the names.
		/// </summary>
		public const string HIDE_SOLDIER_BUTNOTTARGET				= "HIDE_SOLDIER_BUTNOTTARGET";
		public const string SHOW_SCENE								= "SHOW_SCENE";
		public const string HIDE_SCENE								= "HIDE_SCENE";
		public const string BUFFER_REPLACED							= "BUFFER_REPLACED";	// buff替换
		public const string ON_CHATVIEW_CLOSE						= "ON_CHATVIEW_CLOSE";	// 聊天界面关闭
		public const string ON_CHATVIEW_OPEN						= "ON_CHATVIEW_OPEN";	// 聊天界面打开
		public const string SHOW_SKILL_NAME							= "SHOW_SKILL_NAME";	
		public const string SHOW_MY_FORMATION 						= "SHOW_MY_FORMATION";
		/// <summary>
		/// The string value is spelled differently from the constant name, so only a sender using
		/// this constant (or the same misspelled text) is matched; HIDE_ENEMY_FORMATION below has
		/// the same spelling.
		/// </summary>
		public const string SHOW_ENEMY_FORMATION 					= "SHOW_EMENY_FORMATION";
		public const string HIDE_MY_FORMATION 						= "HIDE_MY_FORMATION";
		public const string HIDE_ENEMY_FORMATION 					= "HIDE_EMENY_FORMATION";
		public const string SLOW_TIME								= "SLOW_TIME";
		public const string REMOVE 									= "REMOVE";
		// ----------------------------------
		
		private GameObject			levelchangeg;
		//---------------------------------------------------------------------
		public bool isSlowTime = false;
		/// <summary>
		/// Stage of the player skill-name banner, read by OnObjectTweenOver: 1 after the banner is
		/// created and its first slide starts, 2 after the hold-and-fade step starts, and at 2 the
		/// next finished tween destroys the banner. One field serves every player banner.
		/// </summary>
		private byte playerTweenType = 0;
		/// <summary>
		/// Same stage scheme as playerTweenType, for the enemy skill-name banner.
		/// </summary>
		private byte enemyTweenType = 0;
		/// <summary>
		/// Shared battle state from the game-status proxy; Players, Configs and the loaded soldier
		/// models are matched by index, and FightingType and WinSide select most branches of the
		/// result dialog and the button handling.
		/// </summary>
		private GameStatusVO gameStatus;
		/// <summary>
		/// Static scene roots; doDestory destroys both and sets them to null so a later battle
		/// builds them again.
		/// </summary>
		public static GameObject battleBackGround;
		public static GameObject BattleSpace;
		
		/// <summary>
		/// The view component made in the constructor and cast in OnInitializeViewCompleted; it
		/// also hosts every coroutine, because StartCoroutine belongs to MonoBehaviour.
		/// </summary>
		private BattleFieldView battleFieldView;
		/// <summary>
		/// Soldier models taken from the resource cache; index i pairs with gameStatus.Players[i]
		/// and gameStatus.Configs[i].
		/// </summary>
		private GameObject[] soldierFBXGOs;
		
		/// <summary>
		/// Full-screen panel for in-battle UI: skill banners are parented to it, and it gets a
		/// screen-sized collider so taps reach this mediator.
		/// </summary>
		public UIPanel panBattle;
		/// <summary>
		/// Created only in startBattle, so handlers that read fight (skill names, round changes,
		/// skipping) assume the battle loop has already started.
		/// </summary>
		private Fight fight;
		private MyInfoVo myInfo;
		/// <summary>
		/// Soldier whose behaviour is playing; startBattle sets it from fight.beh.id and clears it
		/// once the soldier is neither free nor busy, and hideSoldierButWithoutTarget treats it as
		/// the attacker.
		/// </summary>
		private SoldierView curSoldier;
		private GameObject skipButtong;
		private GameObject winItemg;
		private GameObject loseInfog;
		private GameObject babelLevelg;
		private GameObject quickfightg;

		private GameObject battleDialog;
		private GameObject quick_1g;
		private GameObject quick_2g;
		private GameObject quick_3g;
		private GameObject quick_4g;
		
		private GameObject winEffectGO;
		
		private UISprite winiconUI;
		private UISprite loseiconUI;
		private UISprite battlelabel_1UI;
		private UISprite tipsbgUI;
		private UISprite quickui;
		private UISprite quickfightui;
		private UISprite goldiconUI;
		private UISprite expiconUI;
		
		private UILabel battlegoldlab;
		private UILabel battleexplab;
		private UILabel tipsLabel;
		
		private UISprite fightroundbg;
		private UILabel roundCountLab;
		
		private UIImageButton okbutton;
		private UIImageButton gobutton;
		private UIImageButton exitbutton;
		private UIImageButton overcard;
		
		/// <summary>
		/// Result-dialog stars; the first gameStatus.Evaluation entries are shown, so Evaluation
		/// must not exceed 3.
		/// </summary>
		private UISprite[] starUI = new UISprite[3];
		private bool isGaming = true;
		
		
		/// <summary>
		/// Switched off when the chat view opens or the chat sprite is tapped, and back on when the
		/// chat view closes.
		/// </summary>
		private bool isPlayOverEffect = true;
		public float timeScale = 1.0f;
		/// <summary>
		/// One reader is reused for every byte message; each process method sets the buffer and
		/// position itself, so no read position carries over between messages.
		/// </summary>
		private DataInputStream dis = new DataInputStream();
		/// <summary>
		/// Set once the entrance animation has finished; startBattle shows the skip and speed
		/// buttons only if this is already true when it runs.
		/// </summary>
		private bool ischickbut = false;
		private bool isupmove = false;
		
		private int selectedsid = 0;

		private UILabel skillInfoLab;
		
		//---------------------------------------------------------------------
		// IMPORTANT: No need to add funiction code in Constructor.
		// IMPORTANT: Please use OnRegister for instead of Constructor. 
		public BattleFieldMediator(string _str)
		: base(MEDIATOR_NAME, new GameObject().AddComponent<BattleFieldView>(), false)
		{
		}

		/// <summary>
		/// Byte-message names come from MSG_Define.MSG_HEADER_NAME, while HandleNotification
		/// matches literal names such as MSG_FIGHTINGTOWER, so the table entries and case labels
		/// must agree; the formation hide names are listed so showGameOver can send them to this
		/// mediator itself.
		/// </summary>
		public override IList<string> ListNotificationInterests ()
		{
			List<string> list = new List<string>();
			list.Add(BUFFER_REPLACED);
			list.Add(MSG_Define.MSG_HEADER_NAME[5]);
			list.Add(MSG_Define.MSG_HEADER_NAME[26]);
			list.Add(MSG_Define.MSG_HEADER_NAME[30]);
			list.Add(ON_CHATVIEW_CLOSE);
			list.Add(ON_CHATVIEW_OPEN);
			list.Add(SHOW_SKILL_NAME);
			list.Add(SHOW_MY_FORMATION);
			list.Add(SHOW_ENEMY_FORMATION);
			list.Add(HIDE_MY_FORMATION);
			list.Add(HIDE_ENEMY_FORMATION);
			list.Add(REMOVE);
			list.Add("NOTIFICATION_ROUND_CHANGED");
			list.Add("NOTIFICATION_GUIDE_CHANGED");
			list.Add(MSG_Define.MSG_HEADER_NAME[31]);
			list.Add(SLOW_TIME);
			return list;
		}
		
		public override void OnRegister ()
		{
			base.OnRegister ();
			// Switches the 2D camera to depth-only clearing so the UI draws over the 3D
			// battlefield; the exit paths send the solid-colour notification to undo it.
			SendNotification("SET_CAMERA2D_CLEARFLAG_TO_DEPTHONLY");
			// Both proxies must already be registered; OnInitializeViewCompleted, Init and the
			// handlers read these objects directly.
			myInfo = (this.Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo);
			this.gameStatus = (Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO);
		}
		
		public override void OnRemove ()
		{
			base.OnRemove ();
			// setTimeScale writes the global Time.timeScale, so it is put back to normal speed
			// before the scene is torn down.
			Time.timeScale = 1f;
			doDestory();
		}
		
		/// 返回处理后技能描述
		/// <returns>技能描述</returns>
		/// <param name="str">未处理技能描述</param>
		/// <param name="config">游戏配置表中技能配置{a,b,c...}</param>
		/// <param name="level">玩家技能等级</param>
		private String GetSkillDes(String str, Single[] config ,Byte level)
		{
			// Each placeholder gap i is filled with config[2i] + config[2i+1] * (level - 1): with
			// config {10, 2, 5, 1} and level 3, "A{s}B{s}C" becomes "A14B7C". Level 0, as when the
			// caller finds no matching skill, makes the multiplier -1.
			string des = string.Empty;
			if (Configration.isEngVerBuilding)
			{
				// English builds mark placeholders with the literal token {s}; other builds split
				// on every lowercase s, so their templates may contain that letter only where a
				// value goes.
				string[] separator = {"{s}"};
				String[] strArr = str.Split(separator, System.StringSplitOptions.None);
				for (int i = 0; i < strArr.Length - 1; i++)
				{
					des +=  strArr[i] + (config[i*2] + config[i*2 + 1]*(level - 1));
				}
				des += strArr[strArr.Length - 1];
				// The filled text is cut at full-width commas and only the middle pieces are kept,
				// each followed by an ASCII comma: four pieces a, b, c, d give "b,". Fewer than
				// four pieces yield an empty string.
				strArr = des.Split(new char[] {'，'});
				des = string.Empty;
				for (int i = 1; i < strArr.Length-2; i++)
				{
					des += strArr[i] + ",";
				}
			}
			else
			{
				String[] strArr = str.Split(new char[]{'s'});
				for (int i = 0; i < strArr.Length - 1; i++)
				{
					des +=  strArr[i] + (config[i*2] + config[i*2 + 1]*(level - 1));
				}
				des += strArr[strArr.Length - 1];
				strArr = des.Split(new char[] {'，'});
				des = string.Empty;
				for (int i = 1; i < strArr.Length-2; i++)
				{
					des += strArr[i] + ",";
				}
			}
			return des;
		}
		
		/// <summary>
		/// Dispatches by notification name: byte-message names go to the process methods, and the
		/// UI names update banners, buff icons or the round label, or tear the screen down.
		/// </summary>
		public override void HandleNotification (INotification notification)
		{
			// The byte-message process methods call setBuffer and setPosition again themselves, so
			// they don't depend on this step.
			this.dis.setBuffer(notification.Body as byte[]);
			this.dis.setPosition(1);
			switch (notification.Name)
			{
				case SLOW_TIME:
					isSlowTime = true;
				break;
				// Daily-monster, tower and explore replies are parsed by the process methods near
				// the end of the class.
				case "MSG_DAYMONSTER":
				{
					this.processdaymonster(notification.Body as byte[]);
					break;
				}
				case "MSG_FIGHTINGTOWER":
				{
					this.processTower(notification.Body as byte[]);
					Debug.Log("indata");
                    break;
                }
			case "MSG_NEW_EXPLORE":
				{
					this.processNewExplore(notification.Body as byte[]);
                    break;
                }
				// Formation ids in formationInfo start at 1 while sprite names start at 0, so
				// formation 3 shows formationicon_2; row 0 is the player's side.
				case SHOW_MY_FORMATION:
					myformationui.spriteName = "formationicon_"+(gameStatus.formationInfo[0,0]-1);
					myalphaui.spriteName = "formationicon_"+(gameStatus.formationInfo[0,0]-1);
					myformnameui.spriteName = "formationname_"+(gameStatus.formationInfo[0,0]-1);
					myalphaui.color = new Color32(255,255,255,10);
					// The icon and its faint copy start left of centre at double size and bounce
					// down to normal size.
					myalphag.transform.localPosition = new Vector3(-200f,0f,0f);
					myalphag.transform.localScale = Vector3.one*2;
					myformationg.transform.localPosition = new Vector3(-200f,0f,0f);
					myformationg.transform.localScale = Vector3.one*2;
					addTween(TweenType.Scale,myformationg,UITweener.Method.BounceIn,0.6f,Vector3.one);
					startTween(true);
					addTween(TweenType.Scale,myalphag,UITweener.Method.BounceIn,0.6f,Vector3.one);
					startTween(true);
					// The label's position tween to zero works as a timer rather than visible
					// motion: when it finishes, OnObjectTweenOver reads myformtweentype and runs
					// the next stage.
					addTween(TweenType.Position,myformtweenLabel.gameObject,UITweener.Method.EaseInOut,0.6f,Vector3.zero);
					startTween(true);
					// Stage 1 means the next finished label tween flashes and expands the faint
					// copy.
					myformtweentype = 1;
					break;
				case HIDE_MY_FORMATION:
					// Parks the banner off screen instead of deactivating it, so the next SHOW
					// only has to move it back.
					myformationg.transform.localPosition = new Vector3(-800f,0f,0f);
					break;
				case SHOW_ENEMY_FORMATION:
					enemyformationui.spriteName = "formationicon_"+(gameStatus.formationInfo[1,0]-1);
					enemyalphaui.spriteName = "formationicon_"+(gameStatus.formationInfo[1,0]-1);
					enemyformnameui.spriteName = "formationname_"+(gameStatus.formationInfo[1,0]-1);
					enemyalphaui.color = new Color32(255,255,255,10);
					enemyalphag.transform.localPosition = new Vector3(200f,0f,0f);
					enemyalphag.transform.localScale = Vector3.one*2;
					enemyformationg.transform.localPosition = new Vector3(200f,0f,0f);
					enemyformationg.transform.localScale = Vector3.one*2;
					// This second colour assignment is the one that stays, so the enemy copy ends
					// at alpha 100, and it is also enlarged to 1.2 times its current size, e.g.
					// 200 by 100 becomes 240 by 120.
					enemyalphaui.color = new Color32(255,255,255,100);
					enemyalphaui.SetDimensions((int)(enemyalphaui.width*1.2f),(int)(enemyalphaui.height*1.2f));
					addTween(TweenType.Scale,enemyformationg,UITweener.Method.BounceIn,0.6f,Vector3.one);
					startTween(true);
					addTween(TweenType.Scale,enemyalphag,UITweener.Method.BounceIn,0.6f,Vector3.one);
					startTween(true);
					addTween(TweenType.Position,enemyformtweenlabel.gameObject,UITweener.Method.EaseInOut,0.6f,Vector3.zero);
					startTween(true);
					enemyformtweentype = 1;
					break;
				case HIDE_ENEMY_FORMATION:
					// Parked at x = -800, the same position used for the player banner.
					enemyformationg.transform.localPosition = new Vector3(-800f,0f,0f);
					break;
				case BUFFER_REPLACED:
				{
					// The body is the soldier whose buffs changed; a null body or one of another
					// type is ignored.
					SoldierView curSoldier = notification.Body as SoldierView;
					if(curSoldier != null)
					{
						int count = 0;
						if(curSoldier.SoldierData.buff != null)
						{
							string debugString = string.Empty;
							foreach (byte bufferid in curSoldier.SoldierData.buff)
							{
								// At most the first four ids get a slot: buffs {3, 7} put buff_3
								// in slot 0 and buff_7 in slot 1, and the loop below hides slots
								// from 2 on. Writes are skipped when the slot already shows that
								// state.
								if(count < 4 && curSoldier.buffersSprite[count] != null)
								{
									if(curSoldier.buffersSprite[count].gameObject.activeSelf == false)
										curSoldier.buffersSprite[count].gameObject.SetActive(true);

									if(curSoldier.buffersSprite[count].spriteName.Equals("buff_"+bufferid) == false)
										curSoldier.buffersSprite[count].spriteName = "buff_"+bufferid;
								}
									
								debugString += bufferid+" ";
								
								count++;
							}
						}
						
						// Hides slots left over from a longer earlier buff list; when there are
						// more ids than slots, count is already past the end and nothing is
						// hidden.
						for(int j = count; j<curSoldier.buffersSprite.Length; j++)
						{
							if(curSoldier.buffersSprite[j].gameObject.activeSelf == true)
								curSoldier.buffersSprite[j].gameObject.SetActive(false);
						}
					}
					
					break;
				}
				case SHOW_ALL_SOLDIER:
				{
					showAllSoldier();
					break;
				}
				case SHOW_SCENE:
				{
					showScene();
					break;
				}
				case HIDE_SCENE:
				{
					hideScene();
					break;
				}
				case HIDE_SOLDIER_BUTNOTTARGET:
				{
					hideSoldierButWithoutTarget(notification.Body as List<SoldierData>);
					break;
				}
				case ON_CHATVIEW_CLOSE:
				{
					isPlayOverEffect = true;
					break;
				}
				case ON_CHATVIEW_OPEN:
				{
					isPlayOverEffect = false;
					break;
				}
				case SHOW_SKILL_NAME:{
					// The body has the form ruleId_sideAndSkill, such as "12_0305": soldier sid
					// 12, s_id "0305", skill id 305, with the leading 0 marking the player's side.
					int i_ruleId = int.Parse((notification.Body as string).Split('_')[0]);
					string s_id = (notification.Body as string).Split('_')[1];
					int i_skillId = int.Parse(s_id.Substring(1));
						
						{
							string skDes = string.Empty;
							byte level = 0;

							// Any first character other than 0 takes the enemy branch, which shows
							// only the banner and no description text.
							if(s_id.Substring(0,1).Equals("0"))
							{
								// FightingType 4 battles skip the description label and its colour
								// tweens below.
								if(gameStatus.FightingType != 4)
								{
									// Finds the acting player by sid and its level for this skill;
									// if the skill is not in its list, level stays 0 and
									// GetSkillDes uses a multiplier of -1.
									foreach (SoldierData node in gameStatus.Players)
									{
										if(node.sid == i_ruleId)
										{
											for (int i = 0; i < node.skills.Length; i++ )
											{
												if( node.skills[i].id == i_skillId)
												{
													level = node.skills[i].level;
													break;
												}
											}
											skDes =  GetSkillDes(Configration.skillsConfig[i_skillId].des, Configration.skillsConfig[i_skillId].desConfig, level);
											break;
										}
									}
									
									// Drops the trailing comma GetSkillDes leaves after the last
									// kept piece.
									if(skDes.Length != 0)
										skillInfoLab.text = skDes.Substring(0, skDes.Length - 1);
									else
										skillInfoLab.text = string.Empty;
									
									skillInfoLab.color = new Color32(255,235,4,255);
								}

								// The banner starts past the left edge, 23 units further out per
								// character of s_id, and slides to x = -240; the fixed name
								// playerSkillg is how OnObjectTweenOver recognises it.
								GameObject roleSkillG = battleFieldView.AddSprite(panBattle.gameObject,"playerSkillg"
									,new Vector3(-Configration.STANDARD_WIDTH/2 - s_id.Length*23,150,0)
									,Vector3.one);
								battleFieldView.AddImage(roleSkillG,"skill_icon"+s_id.Substring(1) 
									,"battleFieldAtlas","skillbg",Vector3.zero,Vector3.one,UISprite.Type.Simple
									,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
								battleFieldView.AddLabel(roleSkillG,Configration.skillsConfig[i_skillId].name,"skill_label"+s_id.Substring(1) ,Configration.skillsConfig[i_skillId].name, Color.yellow,Vector3.zero,Vector3.one*28,UILabel.Effect.Shadow);

								addPositionTween(roleSkillG,UITweener.Method.EaseInOut,1.5f,new Vector3(-240,150,0));
								startTween(true);
								if(gameStatus.FightingType != 4)
								{
									// Queues a yellow colour tween and then a fade to transparent
									// on the description label before starting them.
									addColorTween(skillInfoLab.gameObject,UITweener.Method.EaseInOut,2f,new Color32(255,235,4,255));
									addColorTween(skillInfoLab.gameObject,UITweener.Method.EaseInOut,1f,new Color32(255,255,255,0));
									startTween(true);
								}
								// Stage 1 tells OnObjectTweenOver to run the hold-and-fade step
								// when this slide ends.
								playerTweenType = 1;
							}
							else
							{
								// Enemy banners mirror the player ones: they start past the right
								// edge and slide to (240, -120).
								GameObject enemySkillG = battleFieldView.AddSprite(panBattle.gameObject,"enemySkillg"
									,new Vector3(Configration.STANDARD_WIDTH/2 + s_id.Length*23,-120f,0)
									,Vector3.one);
								battleFieldView.AddImage(enemySkillG,"skill_icon"+s_id.Substring(1) 
									,"battleFieldAtlas","skillbg",Vector3.zero,Vector3.one,UISprite.Type.Simple
									,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
								battleFieldView.AddLabel(enemySkillG,Configration.skillsConfig[i_skillId].name,"skill_label"+s_id.Substring(1) ,Configration.skillsConfig[i_skillId].name, Color.yellow,Vector3.zero,Vector3.one*28,UILabel.Effect.Shadow);

								addPositionTween(enemySkillG,UITweener.Method.EaseInOut,1.5f,new Vector3(240,-120,0));
								startTween(true);
								enemyTweenType = 1;
							}

							// A behaviour id other than -1 dims the 3D background with a looping
							// colour tween, which showGameOver resets with ColorReturn. This reads
							// fight, so the notification must not arrive before startBattle has
							// created it.
							if(fight.beh.behaviorid != -1 )
							{
								MaterialColorTween.GetTween(battleBackGround).ColorLoop(new Color(0.5f,0.5f,0.5f), 1.0f, 1.0f,1.0f);
							}
						}
						
						break;
					}
				case "NOTIFICATION_ROUND_CHANGED":
				// Shows the current round over the fixed total also used when the label is first
				// set to 1/15.
				roundCountLab.text = fight.Round + "/15";
				break;
				case "NOTIFICATION_GUIDE_CHANGED":
				{
					// Only FightingType 4 reacts: it sets speed 2 and NpcType 1, tears the scene
					// down and opens the loading screen in its select-four-soldiers mode.
					if(gameStatus.FightingType == 4)
					{
						gameStatus.FightSpeed = 2;
						gameStatus.NpcType = 1;
						
						doDestory();
						Facade.RemoveMediator(MEDIATOR_NAME);
						SendNotification("SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR");

						SendNotification("CMD_ChangeScreenCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Open ,typeof(ResourceLoadingMediator),"ResourceLoadingMediator_ShowSelectFourSoldiers"));
					}
					Debug.LogWarning("NOTIFICATION_GUIDE_CHANGED");
					break;
				}
				case REMOVE:
				{
					// doDestory runs here and again from OnRemove, which RemoveMediator triggers
					// in PureMVC; the null checks inside keep the second pass away from the roots
					// already destroyed.
					doDestory();
					Facade.RemoveMediator(MEDIATOR_NAME);
					SendNotification("SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR");
					break;
				}
			}
		}
		
		public override void OnObjectTweenOver (GameObject obj)
		{
			base.OnObjectTweenOver (obj);
			// Card objects are named prefix_index, so nameParts[1] is the card slot 0 to 5.
			string[] nameParts = obj.name.Split('_');
			// Each finished tween reports the object it moved; the switch picks the next stage by
			// that object's name and by the stage fields set when the tween started.
			switch (obj.name)
			{
				case "playerSkillg":{
					if(playerTweenType == 1)
					{
						// The target equals where the first slide ended, so this position tween
						// only holds the banner in place for 1.5 seconds while its label and icon
						// fade to transparent.
						addPositionTween(obj,UITweener.Method.EaseInOut,1.5f,new Vector3(-240,150,0));
						startTween(true);
						addColorTween(obj.GetComponentInChildren<UILabel>().gameObject,UITweener.Method.EaseInOut,1.5f,new Color32(255,255,255,0));
						startTween(true);
						addColorTween(obj.GetComponentInChildren<UISprite>().gameObject,UITweener.Method.EaseInOut,1.5f,new Color32(255,255,255,0));
						startTween(true);
						
						playerTweenType = 2;
					}
					else if(playerTweenType == 2)
					{
						// Stage 2 means the fade has finished, so the banner is destroyed; the
						// stage stays 2 until the next player banner sets it back to 1.
						UnityEngine.Object.Destroy(obj);
					}
					break;
				}
				case "enemySkillg":{
					if(enemyTweenType == 1)
					{
						// Same as the player path, but the hold and fade take 1 second.
						addPositionTween(obj,UITweener.Method.EaseInOut,1f,new Vector3(240,-120,0));
						startTween(true);
						addColorTween(obj.GetComponentInChildren<UILabel>().gameObject,UITweener.Method.EaseInOut,1f,new Color32(255,255,255,0));
						startTween(true);
						addColorTween(obj.GetComponentInChildren<UISprite>().gameObject,UITweener.Method.EaseInOut,1f,new Color32(255,255,255,0));
						startTween(true);
						enemyTweenType = 2;
					}
					else if(enemyTweenType == 2)
					{
						UnityEngine.Object.Destroy(obj);
					}
					break;
				}
				case "mytweenLabel":
				{
					if(myformtweentype == 1)
					{
						// Stage 1 to 2: the faint copy is raised to alpha 60, then expands to 3.5
						// times its size while fading out, and the label timer restarts for 0.5
						// seconds.
						myalphaui.color = new Color32(255,255,255,60);
						addTween(TweenType.Scale,myalphag,UITweener.Method.EaseInOut,0.5f,Vector3.one*3.5f);
						startTween(true);
						addTween(TweenType.Color,myalphaui.gameObject,UITweener.Method.EaseInOut,0.5f,new Color32(255,255,255,0));
						startTween(true);
						addTween(TweenType.Position,myformtweenLabel.gameObject,UITweener.Method.EaseInOut,0.5f,Vector3.zero);
						startTween(true);
						myformtweentype = 2;
					}
					else if(myformtweentype == 2)
					{
						// Stage 2 to 3: the faint copy is parked off screen at normal size, the
						// banner shrinks to 0.4 while moving to (-370, -50), and the formation
						// name fades; stage 3 has no branch, so the chain ends there.
						myalphag.transform.localPosition = Vector3.left*800;
						myalphag.transform.localScale = Vector3.one;
						addPositionAndScaleTween(myformationg,UITweener.Method.EaseInOut,1f,new Vector3(-370,-50,0),Vector3.one*0.4f);
						startTween(true);
						addTween(TweenType.Color,myformnameui.gameObject,UITweener.Method.EaseInOut,0.7f,new Color32(255,255,255,0));
						startTween(true);
						addTween(TweenType.Position,myformtweenLabel.gameObject,UITweener.Method.EaseInOut,1f,Vector3.zero);
						startTween(true);
						myformtweentype = 3;
					}
					break;
				}
				
				case "enemytweenLabel":
				{
					if(enemyformtweentype == 1)
					{
						enemyalphaui.color = new Color32(255,255,255,60);
						addTween(TweenType.Scale,enemyalphag,UITweener.Method.EaseInOut,0.5f,Vector3.one*3.5f);
						startTween(true);
						addTween(TweenType.Color,enemyalphaui.gameObject,UITweener.Method.EaseInOut,0.5f,new Color32(255,255,255,0));
						startTween(true);
						addTween(TweenType.Position,enemyformtweenlabel.gameObject,UITweener.Method.EaseInOut,0.5f,Vector3.zero);
						startTween(true);
						enemyformtweentype = 2;
					}
					else if(enemyformtweentype == 2)
					{
						// Enemy version of stage 2 to 3; the banner settles at (370, 50) instead.
						enemyalphag.transform.localPosition = Vector3.left*800;
						enemyalphag.transform.localScale = Vector3.one;
						addPositionAndScaleTween(enemyformationg,UITweener.Method.EaseInOut,1f,new Vector3(370,50,0),Vector3.one*0.4f);
						startTween(true);
						addTween(TweenType.Color,enemyformnameui.gameObject,UITweener.Method.EaseInOut,0.7f,new Color32(255,255,255,0));
						startTween(true);
						addTween(TweenType.Position,enemyformtweenlabel.gameObject,UITweener.Method.EaseInOut,1f,Vector3.zero);
						startTween(true);
						enemyformtweentype = 3;
					}
					break;
				}
				case "card_0":
				case "card_1":
				case "card_2":
				case "card_3":
				case "card_4":
				case "card_5":
					
					// A card_i front has finished turning edge-on (90 degrees). Its back, built in
					// cardOpenItemList as cardlist_i, is swung from 90 back to 0 degrees, and
					// backs the player did not pick (opencardIndex 0) are tinted grey first.
					if(opencardIndex[int.Parse(nameParts[1])] == 0)
					{
						cardOpenEnd[int.Parse(nameParts[1])].GetComponentInChildren<UISprite>().color = Color.gray;
						cardOpenEnd[int.Parse(nameParts[1])].transform.rotation = Quaternion.identity;
						cardOpenEnd[int.Parse(nameParts[1])].transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
						addTween(TweenType.Rotation,cardOpenEnd[int.Parse(nameParts[1])],UITweener.Method.EaseInOut,0.8f,Quaternion.Euler(new Vector3(0f, 0.0f, 0f)));
						startTween(true);
					}
					else
					{
						cardOpenEnd[int.Parse(nameParts[1])].transform.rotation = Quaternion.identity;
						cardOpenEnd[int.Parse(nameParts[1])].transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
						addTween(TweenType.Rotation,cardOpenEnd[int.Parse(nameParts[1])],UITweener.Method.EaseInOut,0.8f,Quaternion.Euler(new Vector3(0f, 0.0f, 0f)));
						startTween(true);
					}
					break;
				case "cardlist_0":
				case "cardlist_1":
				case "cardlist_2":
				case "cardlist_3":
				case "cardlist_4":
				case "cardlist_5":
					// Once all picks are used, the first finished back turn flips every unpicked
					// front; after that, any further finished back turn shows the overcard button
					// that leaves the screen.
					if(opencardNum == 0)
					{
						if(isAllTweenOver)
						{
							overcard.gameObject.SetActive(true);
						}
						else
						{
							isAllTweenOver = true;
							// Turning a front to 90 degrees here leads back to the card_i case
							// above, which reveals that unpicked card's grey back.
							for (int i = 0; i < 6; i++)
							{
								if(opencardIndex[i] == 0)
								{
									cardOpenBegin[i].transform.rotation = Quaternion.identity;
									cardOpenBegin[i].transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
									addTween(TweenType.Rotation,cardOpenBegin[i],UITweener.Method.EaseInOut,0.8f,Quaternion.Euler(new Vector3(0f, 90.0f, 0f)));
									startTween(true);
								}
							}
						}
						
					}
					break;
			}
		}
		
		/// <summary>
		/// Sets up the 3D side: the camera hooks, the BattleSpace root, the cached background and
		/// soldier models, and the opening camera move.
		/// </summary>
		private void initBattleField()
		{
			// The battle coroutine starts only from this camera event (in OnPlayCameraAppearEnd),
			// so the fight waits for the opening camera move to end.
			CameraController.Instance.OnPlayCameraAppearEnd += new System.EventHandler(OnPlayCameraAppearEnd);
			CameraController.Instance.SetCameraActive(true);
			CameraController.Instance.SetControllable (true);

			// Root for the background and soldier models; destroying it in doDestory destroys
			// everything parented under it.
			BattleSpace = new GameObject("BattleSpace");
			// The background and models must already be in the resource cache under these keys;
			// doDestory removes both keys again.
			if(resourceCache.HasResource("battleBackGround"))
			{
				battleBackGround = resourceCache.GetResource("battleBackGround") as GameObject;
			}
			if(resourceCache.HasResource("SoldierFBXs"))
			{
				soldierFBXGOs = resourceCache.GetResource("SoldierFBXs") as GameObject[];
			}
			
			BattleSpace.transform.localPosition = Vector3.zero;
			BattleSpace.transform.rotation = Quaternion.identity;
			
			battleBackGround.transform.localRotation = Quaternion.Euler(new Vector3(0f,330f,0f));
			
			Unity_Ex.GameObjectToParent(battleBackGround, Vector3.zero, Vector3.one, Quaternion.Euler(new Vector3(359.9615f, 10.68587f, 0.003064132f)), BattleSpace);
			
			CameraController.Instance.PlayCameraAppear(BattleSpace .transform );
			
			
			//根据战场场景显示不同的背景显示，用于控制战场背景的偏移
			switch (gameStatus.SceneType)
			{
			// Scene types 0 and 3 raise the background by a small fixed offset; every other type
			// leaves it at the parent's origin.
			case 0:
				battleBackGround.transform.localPosition = new Vector3(0f, 0.54f, 0f);
				break;
			case 3:
				battleBackGround.transform.localPosition = new Vector3(0f, 0.22f, 0f);
				break;
			default:
				break;
			}
			
			// Models are reparented in array order, so gameStatus.Soldiers[i] built later still
			// matches index i.
			foreach (GameObject soldierFBXGO in soldierFBXGOs)
			{
				Unity_Ex.GameObjectToParent(soldierFBXGO, BattleSpace);
			}
			
			// display
			Common.setVisible(battleBackGround, true);
			MaterialColorTween.GetTween(battleBackGround);

			// Starts the analytics level for this battle; showGameOver closes it with FinishLevel
			// on a win or FailLevel on a loss.
			Umeng.GA.StartLevel(gameStatus.CurrentLevelID.ToString());
		}

		private void OnPlayCameraAppearEnd(object sender,System.EventArgs e)
		{
			// Removing with a new delegate instance works because delegates compare by target and
			// method, so this handler runs once per subscription.
			CameraController.Instance.OnPlayCameraAppearEnd -= new System.EventHandler(OnPlayCameraAppearEnd);
			// 精灵血条初始化
			for (int i = 0; i < gameStatus.Soldiers.Length; i++)
			{
				// Life bars are built only now, after the camera move, for every soldier created
				// in OnInitializeViewCompleted.
				gameStatus.Soldiers[i].initLifeBar();
			}
			
			// Runs on the view component, since StartCoroutine is a MonoBehaviour method.
			battleFieldView.StartCoroutine(startBattle());
		}

		private void OnPlayCameraWinEnd(object sender,System.EventArgs e)
		{
			// Unhooks the win-camera handler that showGameOver subscribes, then activates the
			// dialog at normal speed.
			CameraController.Instance.OnPlayCameraWinEnd -= new System.EventHandler(OnPlayCameraWinEnd);
			
			showWinDialog();
		}
		
		private void AddFightLight(GameObject parent)
		{
			XmlDocument tmpSceneLightConfigFile = new XmlDocument();
			
			if (!File.Exists(Configration.getFileUrl("scene/" + gameStatus.SceneType.ToString()+".xml")))
			{
				Debug.Log("SceneLightConfigFile is not exists!");
				return;
			}
			
			tmpSceneLightConfigFile.Load(Configration.getFileUrl("scene/" + gameStatus.SceneType.ToString()+".xml"));
			
			XmlNode lightsconfig = tmpSceneLightConfigFile.LastChild;
			int i = 0;
			foreach(XmlNode tmpNode in lightsconfig.ChildNodes)
			{
				XmlElement tmpEle = (XmlElement)tmpNode;
				
				GameObject lightGO = new GameObject("light_" + i++);
				Unity_Ex.GameObjectToParent(lightGO, parent);
				Light tmpLight = lightGO.AddComponent<Light>();
				lightGO.layer = Configration.Layer_DEFAULT;
				this.lightObjs.Add(lightGO);
				switch (tmpEle.GetAttribute("type").ToLower())
				{
				case "directional":
					tmpLight.type = LightType.Directional;
					break;
				case "point":
					tmpLight.type = LightType.Point;
					tmpLight.range = float.Parse(tmpEle.GetAttribute("range"));
					break;
				case "spot":
					tmpLight.type = LightType.Spot;
					tmpLight.spotAngle = float.Parse(tmpEle.GetAttribute("angle"));
					tmpLight.range = float.Parse(tmpEle.GetAttribute("range"));
					break;
				case "area":
					tmpLight.type = LightType.Area;
					tmpLight.range = float.Parse(tmpEle.GetAttribute("range"));
					break;
				}
				
				tmpLight.intensity = float.Parse(tmpEle.GetAttribute("intensity"));
				tmpLight.color = ValdarenView.parseColor(tmpEle.GetAttribute("color"));
				
				if (tmpEle.HasAttribute("p"))
				{
					tmpLight.transform.localPosition = ValdarenView.parseVector3(tmpEle.GetAttribute("p"));
				}
				
				if (tmpEle.HasAttribute("r"))
				{
					tmpLight.transform.Rotate(ValdarenView.parseVector3(tmpEle.GetAttribute("r")));
				}
				
				if (tmpEle.HasAttribute("s"))
				{
					tmpLight.transform.localScale = ValdarenView.parseVector3(tmpEle.GetAttribute("s"));
				}
			}
		}
		
		private IEnumerator reWinEffect()
		{
			bool isWin = true;
			while (isWin)
			{
				if (this.isPlayOverEffect)
				{
					if (this.time == 0)
					{
						battleFieldView.StartCoroutine(getWinEffect());
					}
					this.time++;
					if (this.time > 55)
					{
						UnityEngine.Object.Destroy(winEffectGO);
					}
				}
				yield return new WaitForSeconds(0.1f);
			}
		}
		
		private IEnumerator getWinEffect()
		{
			WWW www = null;
			string url = "effects/win.unity3d";
			if (ResourceCache.Instance.HasResource(url))
			{
				www = (ResourceCache.Instance.GetResource(url) as WWW);
			}
			else
			{
				www = new WWW(Configration.getUrl(url));
				yield return www;
				if (!string.IsNullOrEmpty(www.error)) yield break;
				ResourceCache.Instance.AddResource(url, www);
			}
			this.winEffectGO = (GameObject)UnityEngine.Object.Instantiate(www.assetBundle.mainAsset);
			Common.setLayer(this.winEffectGO, Configration.Layer_GUI);
			Unity_Ex.GameObjectToParent(this.winEffectGO, battleFieldView.gameObject);
			this.winEffectGO.transform.localPosition = new Vector3(0f, -180f, 0f);
			this.winEffectGO.transform.localRotation = Quaternion.Euler(new Vector3(340f, 0f, 0f));
			this.winEffectGO.transform.localScale = new Vector3(240f, 240f, 240f);
		}
		
		/// <summary>
		/// Runs once the view's widgets exist: it caches them, builds the soldiers from the loaded
		/// models and configs, prepares the result dialog for the battle type and starts the
		/// entrance animation. Order matters here: initBattleField must fill soldierFBXGOs before
		/// the soldier loop, and the widget lookups must come before Init reads them.
		/// </summary>
		public override void OnInitializeViewCompleted(ValdarenView view)
		{
			base.OnInitializeViewCompleted(view);
			
			// ViewComponent is the BattleFieldView created in the constructor.
			battleFieldView = ViewComponent as BattleFieldView;
			
			// FightingType 3 and 5 get one background track and every other type the other, and
			// only while music is switched on.
			if(gameStatus.IsMusic)
			{
				if(gameStatus.FightingType == 3 || gameStatus.FightingType == 5)
				{
					AudioController.PlayMusic("bg_searchfight");
				}
				else
				{
					AudioController.PlayMusic("bg_fightvs");
				}
			}
			
			// Widgets are looked up by name; Init and the notification handlers use these fields,
			// so every lookup has to happen before Init runs below.
			formationPanelg = battleFieldView.getPane("formationPanel").gameObject;
			myformationui = battleFieldView.getImage("myformationui");
			enemyformationui = battleFieldView.getImage("enemyformationui");
			myformnameui = battleFieldView.getImage("myformnameui");
			enemyformnameui = battleFieldView.getImage("enemyformnameui");
			
			myalphaui = battleFieldView.getImage("myalphaui");
			enemyalphaui = battleFieldView.getImage("enemyalphaui");
			myformationg = battleFieldView.getPane("myformation").gameObject;
			enemyformationg = battleFieldView.getPane("enemyformation").gameObject;
			myalphag = battleFieldView.getSprite("myalpha");
			enemyalphag = battleFieldView.getSprite("enemyalpha");
			
			myformtweenLabel = battleFieldView.getLabel("mytweenLabel");
			enemyformtweenlabel = battleFieldView.getLabel("enemytweenLabel");
			
			this.skillInfoLab = battleFieldView.getLabel("skillInfoLab");

			this.panBattle = battleFieldView.getPane("panBattle");
			// A collider the size of the standard screen plus an EventHandler wired to this
			// mediator's dispatcher make taps on the battle panel arrive in OnClick.
			this.panBattle.gameObject.AddComponent<BoxCollider>().size = new Vector3(Configration.STANDARD_WIDTH, Configration.STANDARD_HEIGHT, battleFieldView.getBoxColliderZValue());
			this.panBattle.gameObject.AddComponent<Assets.valdaren.framework.impl.EventHandler>().EventDispatcher = eventDispatcher;
			
			this.initBattleField();
			// One SoldierView per loaded model; Players and Configs must hold at least as many
			// entries in the same order, since index i is used in all three.
			gameStatus.Soldiers = new SoldierView[soldierFBXGOs.Length];
			for (int i = 0; i < soldierFBXGOs.Length; i++)
			{
				GameObject _soldierFBX = soldierFBXGOs[i];
				gameStatus.Soldiers[i] = _soldierFBX.GetComponent<SoldierView>() as SoldierView;
				string configStr = gameStatus.Configs[i];
				
				string[] str = configStr.Split('|');
				// Monster configs start with monster_ and name their XML file by the first
				// |-separated field, so "monster_5|..." loads Monsters/monster_5.xml; player
				// soldiers load the config file for their job.
				if (configStr.StartsWith("monster_"))
				{
					gameStatus.Soldiers[i].setConfigFile(1, "Monsters/" + str[0] + ".xml"); 
				}
				else
				{
					gameStatus.Soldiers[i].setConfigFile(0, "config/" + gameStatus.Players[i].job + ".xml");
				}
				
				// configStr = heroid|lineupid|job|weapon|armor|tactic|star|skill(id+higtid|higtlevel+lowid|lowlevel)|patch
				gameStatus.Soldiers[i].init(gameStatus.Players[i], gameStatus, this, configStr);
			}
			
			this.battleDialog = battleFieldView.getPane("battleWinDialog").gameObject;
			this.exploreDialog = battleFieldView.getPane("ExploreDialog").gameObject;

			this.speedg = battleFieldView.getSprite("speed");
			this.speedg.GetComponent<BoxCollider>().center = new Vector3(0f,0f,-1f);
			
			winItemg = battleFieldView.getSprite("winItem");
			
			winiconUI = battleFieldView.getImage("winicon");
			loseiconUI = battleFieldView.getImage("loseicon");
			battlegoldlab = battleFieldView.getLabel("battlegoldlab");
			battleloselab = battleFieldView.getLabel("battleloselab");
			battleexplab = battleFieldView.getLabel("battleexplab");
			battlelabel_1UI = battleFieldView.getImage("battlelabel_1");
			battlelabel_0UI = battleFieldView.getImage("battlelabel_0");
			battlelabel_3UI = battleFieldView.getImage("battlelabel_3");
			loseInfog = battleFieldView.getSprite("loseInfo");
			battleStarg = battleFieldView.getSprite("battleStar");
			
			okbutton = battleFieldView.getImageButton("okbutton");
			gobutton = battleFieldView.getImageButton("gobutton");
			exitbutton = battleFieldView.getImageButton("exitbutton");
			overcard = battleFieldView.getImageButton("overcard");
			
			tipsbgUI = battleFieldView.getImage("tipsbg");
			tipsLabel = battleFieldView.getLabel("tipsLabel");
			goldiconUI = battleFieldView.getImage("goldicon");
			expiconUI = battleFieldView.getImage("expicon");
			
			winStarg = battleFieldView.getSprite("winStar");
			starLabel = battleFieldView.getLabel("starLabel");
			startipsLabel = battleFieldView.getLabel("startipsLabel");
			startipsbgUI = battleFieldView.getImage("startipsbg");
			fightroundbg = battleFieldView.getImage("fightroundbg");
			roundCountLab = battleFieldView.getLabel("roundCount");
			// The round counter starts at round 1 of the fixed 15.
			roundCountLab.text = "1/15";
			
			for(int i = 0; i < 3; i++)
			{
				starUI[i] = battleFieldView.getImage("battlestar_" + i);
			}
			for(int i = 0; i < 3; i++)
			{
				stariconUI[i] = battleFieldView.getImage("staricon_" + i);
			}
			
			// Nine reward-star slots; tower wins show BabelType times Evaluation of them, so that
			// product must stay within 9.
			for(int i = 0; i < 9; i++)
			{
				getstarUI[i] = battleFieldView.getImage("getstar_" + i);
			}
			
			// FightingType 10 also builds the card-pick grid, with three picks after a win and
			// none after a loss; the explore dialog stays hidden until processNewExplore receives
			// the six card items.
			if(gameStatus.FightingType == 10)
			{
				Init();
				
				Debug.LogWarning("FightingType=" + gameStatus.FightingType);
				
				if(gameStatus.WinSide == 1)
				{
					opencardNum = 3;
				}
				else opencardNum = 0;
				Debug.LogWarning("opencardnum=" + opencardNum);
				cardOpenList();
				exploreDialog.SetActive(false);
				SetQuickFight();
			}
			else if(gameStatus.FightingType != 4)
			{
				// Every other type except 4 pre-builds the result dialog and shows the current
				// speed icon.
				Init();
				SetQuickFight();
			}
			else
			{
				// FightingType 4 gets no result dialog and no speed button, and starts at speed 3,
				// which is time scale 2.4.
				this.speedg.SetActive(false);
				battleDialog.SetActive(false);
				gameStatus.FightSpeed = 3;
				setTimeScale(gameStatus.FightSpeed);
			}
			
			// The skip button stays hidden until startBattle shows it.
			skipButtong = battleFieldView.getSprite("skipButton");
			skipButtong.GetComponent<BoxCollider>().center = new Vector3(0f,0f,-1f);
			skipButtong.SetActive(false);
			
			battleFieldView.getSprite("talkSprite").gameObject.SetActive(false);

			tweenLabelup = battleFieldView.getLabel("tweenLabelup");
			tweenLabeldown = battleFieldView.getLabel("tweenLabeldown");
			
			SendNotification("RemoveSelf");
			
			// Soldier entrances start at once, while the fight itself waits for the camera event
			// hooked in initBattleField.
			battleFieldView.StartCoroutine(playAppearAnimation());
			
			if(Configration.isTestMode)
			{
				battleFieldView.AddLabel(panBattle.gameObject, "score0", string.Empty, Common.getLocaleString("cs_BattleFieldMediator_384_0") + gameStatus.Score[0], Color.red, new Vector3(-300f, -50f, -1f), Vector3.one * 18f, UILabel.Effect.Outline);
				battleFieldView.AddLabel(panBattle.gameObject, "score1", string.Empty, Common.getLocaleString("cs_BattleFieldMediator_385_0") + gameStatus.Score[1], Color.red, new Vector3(300f, -50f, -1f), Vector3.one * 18f, UILabel.Effect.Outline);
			}
			
			// Tower battles show the current level number, and the trailing image moves 15 units
			// right per extra digit: 7 puts it at x = -282, 42 at -267 and 123 at -252.
			if(gameStatus.FightingType == 5)
			{
				babelLevelg = battleFieldView.getPane("levelPanel").gameObject;
				battleFieldView.AddImage(babelLevelg,"babellab_1","monstercardAtlas","babellab_1",new Vector3(-360f,160f,-1f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				battleFieldView.AddLabel(babelLevelg,"babelTowerNum","MSYH",string.Empty + gameStatus.BabelTowerNum,Color.red,new Vector3(-320f,155f,-12f),Vector3.one*24f,UILabel.Effect.Shadow,UIWidget.Pivot.Left);
				
				if(gameStatus.BabelTowerNum < 10)
				{
					battleFieldView.AddImage(babelLevelg,"babellab_2","monstercardAtlas","babellab_2",new Vector3(-282f,160f,-1f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
				else if(gameStatus.BabelTowerNum > 9 && gameStatus.BabelTowerNum < 100)
				{
					battleFieldView.AddImage(babelLevelg,"babellab_2","monstercardAtlas","babellab_2",new Vector3(-267f,160f,-1f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
				else if(gameStatus.BabelTowerNum > 99 && gameStatus.BabelTowerNum < 1000)
				{
					battleFieldView.AddImage(babelLevelg,"babellab_2","monstercardAtlas","babellab_2",new Vector3(-252f,160f,-1f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
				else if(gameStatus.BabelTowerNum > 999 && gameStatus.BabelTowerNum < 10000)
				{
					battleFieldView.AddImage(babelLevelg,"babellab_2","monstercardAtlas","babellab_2",new Vector3(-237f,160f,-1f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
				else if(gameStatus.BabelTowerNum > 9999)
				{
					battleFieldView.AddImage(babelLevelg,"babellab_2","monstercardAtlas","babellab_2",new Vector3(-222f,160f,-1f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
			}
		}
		
		private void SetQuickFight()
		{
			// Only speeds 2 and 3 have icons; the speed button toggles between exactly these two.
			if (gameStatus.FightSpeed == 2)
			{
				speedg.GetComponentInChildren<UISprite>().spriteName = "speed_2";
			}
			else if (gameStatus.FightSpeed == 3)
			{
				speedg.GetComponentInChildren<UISprite>().spriteName = "speedress_2";
			}
		}
		
		/// <summary>
		/// Builds the six card backs from the ids and counts read in processNewExplore. Each back
		/// is named cardlist_i and starts turned 90 degrees, so it stays invisible until its card_i
		/// front finishes turning and OnObjectTweenOver swings it in.
		/// </summary>
		private void cardOpenItemList()
		{
			
			for (int i = 0; i < 6; i++)
			{
				string atlas = null;
				//get the atlas from the type of the equipment
				switch(Configration.equiptype[itemid[i]])
				{
					// The equipment type picks the atlas; a type not listed leaves atlas null.
					case 0:
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					atlas = "equipAtlas";
					break;
					case 6:
					case 7:
					case 10:
					case 18:
					case 20:
					case 22:
					atlas = "materialAtlas";
					break;
					case 8:
					case 9:
					case 11:
					case 14:
					case 15:
					case 16:
					case 17:
					case 19:
					case 21:
					atlas = "mallAtlas";
					break;
				}
				
				// These item ids override the atlas chosen by type.
				if(itemid[i] == 395 || itemid[i] == 321 || itemid[i] == 159 || itemid[i] == 674)
				{
					atlas = "newgeneralAtlas";
				}
				UISprite equipimg = null;
				
				// Grid of three columns and two rows: x = -130 + (i % 3) * 130 and y = 50 - (i /
				// 3) * 140, so card 4 sits at (0, -90).
				cardOpenEnd[i] = battleFieldView.AddSprite(cardOpeng, "cardlist_" + i, new Vector3(-130 + i % 3 * 130, 50 - i / 3 * 140, -1), Vector3.one);
				battleFieldView.AddImage(cardOpenEnd[i], "opencard_" + i, "battleFieldAtlas", "card_1", new Vector3(0f, 0f, -1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				
				// Three of the override ids use a sliced 40 by 45 icon, the fourth shows the
				// experience icon, and every other id a simple icon at natural size.
				if(itemid[i] == 395 || itemid[i] == 321 || itemid[i] == 159)
				{
					equipimg = battleFieldView.AddImage(cardOpenEnd[i], "equipimg", atlas, "equip_"+Configration.getEquipmentIcon(itemid[i]), new Vector3(0f,15f,cardOpeng.transform.position.z-1), new Vector3(40f,45f,1f), UISprite.Type.Sliced ,UIWidget.Pivot.Center);
				}
				else if(itemid[i] == 674)
				{
					equipimg = battleFieldView.AddImage(cardOpenEnd[i], "equipimg", atlas, "expicon", new Vector3(0f,15f,cardOpeng.transform.position.z-1), new Vector3(40f,45f,1f), UISprite.Type.Sliced ,UIWidget.Pivot.Center);
				}
				else
				{
					equipimg = battleFieldView.AddImage(cardOpenEnd[i], "equipimg", atlas, "equip_"+Configration.getEquipmentIcon(itemid[i]), new Vector3(0f,15f,cardOpeng.transform.position.z-1), Vector3.one, UISprite.Type.Simple ,UIWidget.Pivot.Center);
				}

				System.Xml.XmlElement equipConfig = Configration.getEquipmentConfig(itemid[i]);
				// Type 22 items get a job badge when extendvalue0 is positive and a star badge
				// from extendvalue1, anchored to the icon's left edge for values 1 to 4 and to its
				// right edge otherwise.
				if(Configration.equiptype[itemid[i]] == 22)
				{
					if(equipConfig != null)
					{
						if(int.Parse(equipConfig.GetAttribute("extendvalue0")) > 0)
						{
							battleFieldView.AddImage(cardOpenEnd[i], "jobimg", atlas, "blueprintjob_"+int.Parse(equipConfig.GetAttribute("extendvalue0")),new Vector3(0f,15f,cardOpeng.transform.position.z-1), Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						}
						
						if(int.Parse(equipConfig.GetAttribute("extendvalue1"))>0 && int.Parse(equipConfig.GetAttribute("extendvalue1"))<5)
						{
							UISprite starimg = battleFieldView.AddImage(cardOpenEnd[i], "starimg", atlas, "blueprintstar_"+int.Parse(equipConfig.GetAttribute("extendvalue1")),new Vector3(-30f,16f,cardOpeng.transform.position.z-1), Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
							Configration.setAnchor(starimg,equipimg,0,starimg.width,3,3+starimg.height,0,0,0,0);
						}
						else
						{
							UISprite starimg = battleFieldView.AddImage(cardOpenEnd[i], "starimg", atlas, "blueprintstar_"+int.Parse(equipConfig.GetAttribute("extendvalue1")),new Vector3(29f,16f,cardOpeng.transform.position.z-1), Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Right, UISprite.FillDirection.Horizontal);
							Configration.setAnchor(starimg,equipimg,-starimg.width,0,3,3+starimg.height,1,1,0,0);
						}
					}
				}
				else if(Configration.equiptype[itemid[i]] == 18)
				{
					// Type 18 items hide the plain icon and show the head of each hero whose id
					// equals extendvalue0, plus a patch icon when extendvalue1 is 1.
					if(equipConfig != null)
					{
						equipimg.gameObject.SetActive(false);
						XmlNodeList nodeList = Configration.configXML.SelectNodes("Heros/Hero[@id="+int.Parse(equipConfig.GetAttribute("extendvalue0"))+"]");
						for (int j = 0; j < nodeList.Count; j++)
						{
							XmlElement tmpEle = (XmlElement)nodeList[j];
							GameObject temp = battleFieldView.AddSprite(cardOpenEnd[i],"equipimg",Vector3.zero,Vector3.one*0.6f);
							battleFieldView.AddImage(temp,"heroicon","soldierAtlas","herohead_"+tmpEle.GetAttribute("icon"),new Vector3(0f,-48f,temp.transform.position.z-1),Vector3.one,UISprite.Type.Sliced,UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
							
							if(int.Parse(equipConfig.GetAttribute("extendvalue1")) == 1)
							{
								battleFieldView.AddImage(cardOpenEnd[i],"patchicon","soldierAtlas","patchicon",new Vector3(-15f,20f,cardOpenEnd[i].transform.position.z-5),Vector3.one);
							}
						}
					}
				}

				// A count label appears only for stacks above one.
				if(count[i] > 1)
					battleFieldView.AddLabel(cardOpenEnd[i],"equiplab","MSYH",string.Empty + count[i],Color.white,new Vector3(0f,-55f,-5f),Vector3.one*16f,UILabel.Effect.Outline);
				
				// equipConfig is read here for every card, so each item id needs an equipment
				// config entry.
				battleFieldView.AddLabel(cardOpenEnd[i],"equipLabel",string.Empty, equipConfig.GetAttribute("name"), Color.white,new Vector3(0f,-30f,0f),Vector3.one*16f,UILabel.Effect.Shadow);
				// Edge-on start pose; the card_i case in OnObjectTweenOver turns it to face the
				// camera.
				cardOpenEnd[i].transform.localRotation = Quaternion.Euler(new Vector3(0f, 90.0f, 0f));
			}
		}
		
		/// <summary>
		/// Builds the six tappable card fronts under the explore dialog. Each front sits in a
		/// parent named cardlist_i with a 115 by 115 collider at the card's grid position, so a tap
		/// reaches OnClick's default case under that name.
		/// </summary>
		private void cardOpenList()
		{
			cardOpeng = battleFieldView.AddSprite(exploreDialog, "cardOpenList", new Vector3(0f, 0f, -11f), Vector3.one);
			cardnumlab = battleFieldView.AddLabel(cardOpeng,"opencardNum",string.Empty,Common.getLocaleString("cs_BattleFieldMediator_491_0")+opencardNum,Color.white,new Vector3(0f,135f,-1f),Vector3.one*16f,UILabel.Effect.Shadow);

			for (int i = 0; i < 6; i++)
			{
				GameObject cardList = battleFieldView.AddSprite(cardOpeng, "cardlist_" + i, Vector3.zero, Vector3.one);
				// Uses the same grid formula as cardOpenItemList, so the front and back of card i
				// line up.
				cardOpenBegin[i] = (battleFieldView.AddImage(cardList, "card_" + i, "battleFieldAtlas", "card_0", new Vector3(-130 + i % 3 * 130, 50 - i / 3 * 140, 0f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal)).gameObject;
				battleFieldView.AddBoxCollider(cardList, new Vector3(-130 + i % 3 * 130, 50 - i / 3 * 140, -1), new Vector3(115f, 115f, 1f));
			}
		}
		
		private UILabel tweenLabelup;
		private UILabel tweenLabeldown;
		
		private byte tweenType = 1;
		
		private UISprite[] stariconUI = new UISprite[3];
		
		private UISprite[] getstarUI = new UISprite[9];
		
		private GameObject exploreDialog;
		private GameObject winStarg;
		private UILabel starLabel;
		private UILabel startipsLabel;
		private GameObject battleStarg;
		
		private UILabel battleloselab;
		
		private UILabel myformtweenLabel;
		private UILabel enemyformtweenlabel;
		
		private UISprite startipsbgUI;
		private UISprite battlelabel_0UI;
		private UISprite battlelabel_3UI;
		
		private GameObject speedg;
		
		private byte myformtweentype = 0;
		private byte enemyformtweentype = 0;
		
		private UISprite myformationui;
		private UISprite enemyformationui;
		
		private UISprite myalphaui;
		private UISprite enemyalphaui;
		
		private UISprite myformnameui;
		private UISprite enemyformnameui;
		
		private GameObject formationPanelg;
		private GameObject myformationg;
		private GameObject enemyformationg;
		
		private GameObject myalphag;
		private GameObject enemyalphag;
		
		private GameObject speed_1g;
		private GameObject speed_2g;
		
		private GameObject cardOpeng;
		private UILabel cardnumlab;

		private bool isAllTweenOver = false;

		/// <summary>
		/// Slot of the most recent card tap; the subtype 8 reply in processNewExplore acts on this
		/// slot, so only the latest tap is remembered.
		/// </summary>
		private int Index = 0;
		private short[] itemid = null;
		private int[] count = null;
		/// <summary>
		/// 1 marks a slot the player picked; OnObjectTweenOver greys the backs of slots still at 0.
		/// </summary>
		private int[]  opencardIndex = new int[6];
		private GameObject[] cardOpenBegin = new GameObject[6];
		private GameObject[] cardOpenEnd = new GameObject[6];
		/// <summary>
		/// Picks left; set to 3 or 0 when a FightingType 10 battle starts and lowered by one per
		/// accepted tap.
		/// </summary>
		private int opencardNum = 10;
		
		private List<Material> matsNeed2Change = new List<Material>();
		private List<GameObject> lightObjs = new List<GameObject>();

		private ResourceCache resourceCache = ResourceCache.Instance;
		
		private bool isEffect = true;
		
		public int time = 0;
		/// <summary>
		/// Fills the result dialog while it is still hidden (it is deactivated at the end), so the
		/// game-over code only has to activate it. FightingType 9 and 10, 3, 5 and all other types
		/// each choose which labels, rewards, stars and buttons appear from WinSide, GameReward and
		/// Evaluation.
		/// </summary>
		public void Init ()
		{
			// Row of the player's heroes shown at the top of the result dialog.
			GameObject hero = battleFieldView.AddSprite(battleDialog, "hero", new Vector3(0f, -55f, -11f), Vector3.one * 1.1f);
			for (int i = 0; i < gameStatus.Players.Count; i++)
			{
				SoldierData player = gameStatus.Players[i];
				// Players must list the player's side first, since the row stops at the first
				// side-1 entry.
				if (player.side == 1)
				{
					break;
				}
				// Heroes are spaced 115 units apart from x = -165, so the fourth one is at x =
				// 180.
				GameObject soldier_ = battleFieldView.AddSprite(hero, "soldier_" + i, new Vector3(-165 + i * 115, 100f, 0f), Vector3.one);
				// Name colour is indexed by star level minus one, so star level 1 uses the first
				// colour.
				battleFieldView.AddLabel(soldier_,"heroName","MSYH",string.Empty + myInfo.Soldiers[player.sid].name,Configration.soldierNameColor[(int)myInfo.Soldiers[player.sid].starLV-1],new Vector3(-10f,-30f,0f),Vector3.one*14f,UILabel.Effect.Outline);
				battleFieldView.AddImage(soldier_,"expback","monstercardAtlas","expback",new Vector3(10f,-10f,0f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				
				// Bar fill is current experience over the requirement for the current level; 300
				// of 1200 fills a quarter.
				float percent = (float)myInfo.Soldiers[player.sid].exp/(float)Configration.SoldierExp[myInfo.Soldiers[player.sid].level];
				UISprite exp = battleFieldView.AddImage(soldier_,"exp","monstercardAtlas","expforeg",new Vector3(10f,-10f,0f),Vector3.one,UISprite.Type.Filled,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				exp.fillAmount = percent;
				battleFieldView.AddImage(soldier_,"hero","monstercardAtlas","herofight_"+player.heroface,new Vector3(-40f,5f,0f),new Vector3(50f,50f,1f),UISprite.Type.Sliced,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				battleFieldView.AddLabel(soldier_,"heroLevel","MSYH","Lv"+myInfo.Soldiers[player.sid].level,Color.white,new Vector3(-40f,-15f,-12f),Vector3.one*14f,UILabel.Effect.Shadow);
				
				
				// A level in the battle data that differs from the one in myInfo adds a looping
				// level-up animation at 4 frames per second.
				if(player.level != myInfo.Soldiers[player.sid].level)
				{
					GameObject levelup = battleFieldView.AddSprite(soldier_,"LevelUp_"+i,new Vector3(10f,5f,0f),Vector3.one*0.8f);
					FSpriteAnimation sheep = battleFieldView.AddAnimation(levelup,"levelUp",Vector3.zero,Vector3.one,"monstercardAtlas","upanim",true);
					sheep.SetFps(4f);
					sheep.type = FSpriteAnimation.LoopType.ToFirst;
				}
			}
			
			// Types 9 and 10 list money and experience and the reward items whether the battle was
			// won or lost.
			if(gameStatus.FightingType == 9 || gameStatus.FightingType == 10)
			{
				battlegoldlab.transform.localPosition = new Vector3(-30f,3f,-1f);
				
				battlegoldlab.text = string.Empty + gameStatus.GameRewardMoney;
				battleexplab.text = string.Empty + gameStatus.PlayerExp;
				
				// WinSide 0 is a loss: the lose icon shows and the reward area is hidden.
				if(gameStatus.WinSide == 0)
				{
					battlelabel_0UI.gameObject.SetActive(true);
					battlelabel_1UI.gameObject.SetActive(false);
					loseiconUI.gameObject.SetActive(true);
					winItemg.SetActive(false);
				}
				else
				{
					loseInfog.SetActive(false);
					battlelabel_0UI.gameObject.SetActive(true);
					battlelabel_1UI.gameObject.SetActive(true);
					winiconUI.gameObject.SetActive(true);
				}
				
				Debug.LogError("fighttype="+gameStatus.FightingType);
				
				// Each GameReward entry is read as [item id, count, grade]: index 2 picks the
				// frame and index 1 the count label.
				if(gameStatus.GameReward.Length > 0)
				{
					for (int i = 0; i < gameStatus.GameReward.Length; i++)
					{
						string atlas = string.Empty;
						Debug.LogError("rewardID="+gameStatus.GameReward[i][0]);
						switch(Configration.equiptype[gameStatus.GameReward[i][0]])
						{
							case 0:
							case 1:
							case 2:
							case 3:
							case 4:
							case 5:
							atlas = "equipAtlas";
							break;
							case 6:
							case 7:
							case 10:
							case 18:
							case 20:
							case 22:
							atlas = "materialAtlas";
							break;
							case 8:
							case 9:
							case 11:
							case 14:
							case 15:
							case 16:
							case 17:
							case 19:
							case 21:
							atlas = "mallAtlas";
							break;
						}
						
						// Rewards are laid out 105 units apart from x = -100.
						GameObject itemx = battleFieldView.AddSprite(winItemg,"item_"+i,new Vector3(-100+i*105,0,0),Vector3.one);
						
						if(Configration.equiptype[gameStatus.GameReward[i][0]] == 22)
						{
							// The frame sprite is box_(grade - 1), with grade 0 also using box_0,
							// so grades 0 and 1 share a frame and grade 3 uses box_2.
							UISprite bgImg = null;
							
							//按等级显示道具底框
							if(gameStatus.GameReward[i][2] == 0)
							bgImg = battleFieldView.AddImage(itemx,"equip"+i,"battleFieldAtlas","box_"+gameStatus.GameReward[i][2],new Vector3(0f,0f,-1f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							else
							bgImg = battleFieldView.AddImage(itemx,"equip"+i,"battleFieldAtlas","box_"+(gameStatus.GameReward[i][2]-1),new Vector3(0f,0f,-1f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							
							// Icons are placed one unit in front of the item's current world z so
							// they draw over the frame.
							UISprite itemxImg = battleFieldView.AddImage(itemx,"item",atlas,"equip_"+Configration.getEquipmentIcon(gameStatus.GameReward[i][0]),new Vector3(0f,2f,itemx.transform.position.z-1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							System.Xml.XmlElement equipConfig = Configration.getEquipmentConfig(gameStatus.GameReward[i][0]);
							if(equipConfig != null)
							{
								if(int.Parse(equipConfig.GetAttribute("extendvalue0")) > 0)
								{
									battleFieldView.AddImage(itemx,"jobimg",atlas,"blueprintjob_"+int.Parse(equipConfig.GetAttribute("extendvalue0")),new Vector3(0f,0f,itemx.transform.position.z-1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								}
								
								// Star badge anchored left for values 1 to 4 and right otherwise,
								// the same rule as in cardOpenItemList.
								if(int.Parse(equipConfig.GetAttribute("extendvalue1"))>0 && int.Parse(equipConfig.GetAttribute("extendvalue1"))<5)
								{
									UISprite starimg = battleFieldView.AddImage(itemx,"starimg",atlas,"blueprintstar_"+int.Parse(equipConfig.GetAttribute("extendvalue1")),new Vector3(-30f,1f,itemx.transform.position.z-1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
									Configration.setAnchor(starimg,itemxImg,0,starimg.width,3,3+starimg.height,0,0,0,0);
								}
								else
								{
									UISprite starimg = battleFieldView.AddImage(itemx,"starimg",atlas,"blueprintstar_"+int.Parse(equipConfig.GetAttribute("extendvalue1")),new Vector3(29f,1f,itemx.transform.position.z-1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Right, UISprite.FillDirection.Horizontal);
									Configration.setAnchor(starimg,itemxImg,-starimg.width,0,3,3+starimg.height,1,1,0,0);
								}
							}
						}
						else if(Configration.equiptype[gameStatus.GameReward[i][0]] == 18)
						{
							System.Xml.XmlElement equipConfig = Configration.getEquipmentConfig(gameStatus.GameReward[i][0]);
							if(equipConfig != null)
							{
								XmlNodeList nodeList = Configration.configXML.SelectNodes("Heros/Hero[@id="+int.Parse(equipConfig.GetAttribute("extendvalue0"))+"]");
								for (int j = 0; j < nodeList.Count; j++)
								{
									XmlElement tmpEle = (XmlElement)nodeList[j];
									GameObject heroheadimg = battleFieldView.AddSprite(itemx,"equipimg",Vector3.zero,Vector3.one*0.6f);
									battleFieldView.AddImage(heroheadimg,"heroicon","soldierAtlas","herohead_"+tmpEle.GetAttribute("icon"),new Vector3(0f,-48f,heroheadimg.transform.position.z-1),Vector3.one,UISprite.Type.Sliced,UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
									
									if(int.Parse(equipConfig.GetAttribute("extendvalue1")) == 1)
									{
										battleFieldView.AddImage(itemx,"patchicon", "soldierAtlas", "patchicon",new Vector3(-15f,20f,itemx.transform.position.z-5),Vector3.one);
									}
								}
							}
						}
						else
						{
							UISprite bgImg = null;
							
							//按等级显示道具底框
							if(gameStatus.GameReward[i][2] == 0)
							bgImg = battleFieldView.AddImage(itemx,"equip"+i,"battleFieldAtlas","box_"+gameStatus.GameReward[i][2],new Vector3(0f,0f,-1f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							else
							bgImg = battleFieldView.AddImage(itemx,"equip"+i,"battleFieldAtlas","box_"+(gameStatus.GameReward[i][2]-1),new Vector3(0f,0f,-1f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							
							// Other rewards read the level attribute from the equipment XML, using
							// the first matching node.
							XmlNodeList nodelist = Configration.EquipmentXmlConfig.SelectNodes("Equipment[@id=" + gameStatus.GameReward[i][0] + "]");
							XmlElement ele = (XmlElement)nodelist[0];

							battleFieldView.AddImage(itemx,"equip"+i,atlas,"equip_"+Configration.getEquipmentIcon(gameStatus.GameReward[i][0]),new Vector3(0f,0f,-2f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							// Equipment types below 5 get a level star, left-anchored for levels 1
							// to 5 and right-anchored above 5; level 0 or less gets none.
							if(Configration.equiptype[gameStatus.GameReward[i][0]] < 5)
							{
								if(int.Parse(ele.GetAttribute("level")) >= 1 && int.Parse(ele.GetAttribute("level")) <= 5)
								{
									UISprite starimg = battleFieldView.AddImage(itemx,"starimg","materialAtlas","blueprintstar_"+int.Parse(ele.GetAttribute("level")),new Vector3(-30f,1f,itemx.transform.position.z-1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
									Configration.setAnchor(starimg,bgImg,0,starimg.width,3,3+starimg.height,0,0,0,0);
								}
								else if(int.Parse(ele.GetAttribute("level")) > 5)
								{
									UISprite starimg = battleFieldView.AddImage(itemx,"starimg","materialAtlas","blueprintstar_"+int.Parse(ele.GetAttribute("level")),new Vector3(29f,1f,itemx.transform.position.z-1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
									Configration.setAnchor(starimg,bgImg,-starimg.width,0,3,3+starimg.height,1,1,0,0);
								}
							}
						}
						
						// English builds cap the name at width 103 and let the label grow in
						// height, so long names wrap.
						string equipname = Configration.allequipmentName[(short)gameStatus.GameReward[i][0]];
						if(Configration.isEngVerBuilding)
						{
							UILabel itemName =  battleFieldView.AddLabel(itemx,"name"+i,"MSYH",equipname,Color.white,new Vector3(0f,-50f,-1f),Vector3.one*16f,UILabel.Effect.Shadow);
							itemName.width = 103;
							NGUIFix26To35.SetUILabelOverflow(itemName, "ResizeHeight");
						}
						else
						{
							battleFieldView.AddLabel(itemx,"name"+i,"MSYH",equipname,Color.white,new Vector3(0f,-50f,-1f),Vector3.one*16f,UILabel.Effect.Shadow);
						}
						
						
						// Single items show no count.
						if(gameStatus.GameReward[i][1] > 1)
						{
							battleFieldView.AddLabel(itemx,"count"+i,"MSYH",string.Empty + gameStatus.GameReward[i][1],Color.white,new Vector3(26f,-30f,-1f),Vector3.one*16f,UILabel.Effect.Shadow,UIWidget.Pivot.BottomRight);
						}
					}
				}
				else
				{
					// An empty reward list shows a tip instead.
					tipsLabel.gameObject.SetActive(true);
					tipsbgUI.gameObject.SetActive(true);
				}
				winStarg.SetActive(false);
				okbutton.gameObject.SetActive(true);
				gobutton.gameObject.SetActive(false);
				exitbutton.gameObject.SetActive(false);
				// One star per evaluation point, up to the three starUI slots.
				for(int i = 0;i < gameStatus.Evaluation;i++)
				{
					starUI[i].gameObject.SetActive(true);
				}
			}
			else if(gameStatus.FightingType == 3)
			{
				// FightingType 3 shows money, experience and rewards only after a win; after a
				// loss the reward area is hidden, and guide step 23 also hides the loss info.
				if(gameStatus.WinSide == 1)
				{
					loseInfog.SetActive(false);
					winiconUI.gameObject.SetActive(true);
					battlegoldlab.transform.localPosition = new Vector3(-30f,3f,-1f);
					
					battlegoldlab.text = string.Empty + gameStatus.GameRewardMoney;
					battleexplab.text = string.Empty + gameStatus.PlayerExp;
					
					if(gameStatus.GameReward.Length > 0)
					{
						for (int i = 0; i < gameStatus.GameReward.Length; i++)
						{
							string atlas = string.Empty;
							Debug.Log("rewardID="+gameStatus.GameReward[i][0]);
							switch(Configration.equiptype[gameStatus.GameReward[i][0]])
							{
								case 0:
								case 1:
								case 2:
								case 3:
								case 4:
								case 5:
								atlas = "equipAtlas";
								break;
								case 6:
								case 7:
								case 10:
								case 18:
								case 20:
								case 22:
								atlas = "materialAtlas";
								break;
								case 8:
								case 9:
								case 11:
								case 14:
								case 15:
								case 16:
								case 17:
								case 19:
								case 21:
								atlas = "mallAtlas";
								break;
							}
							
							GameObject itemx = battleFieldView.AddSprite(winItemg,"item_"+i,new Vector3(-100+i*105,0,0),Vector3.one);
							if(Configration.equiptype[gameStatus.GameReward[i][0]] == 22)
							{
								UISprite bgImg = null;
								
								//按等级显示道具底框
								if(gameStatus.GameReward[i][2] == 0)
									bgImg = battleFieldView.AddImage(itemx,"equip"+i,"battleFieldAtlas","box_"+gameStatus.GameReward[i][2],new Vector3(0f,0f,-1f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								else
									bgImg = battleFieldView.AddImage(itemx,"equip"+i,"battleFieldAtlas","box_"+(gameStatus.GameReward[i][2]-1),new Vector3(0f,0f,-1f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								
								UISprite itemxImg = battleFieldView.AddImage(itemx,"item",atlas,"equip_"+Configration.getEquipmentIcon(gameStatus.GameReward[i][0]),new Vector3(0f,2f,itemx.transform.position.z-1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								
								System.Xml.XmlElement equipConfig = Configration.getEquipmentConfig(gameStatus.GameReward[i][0]);
								if(equipConfig != null)
								{
									if(int.Parse(equipConfig.GetAttribute("extendvalue0")) > 0)
									{
										battleFieldView.AddImage(itemx,"jobimg",atlas,"blueprintjob_"+int.Parse(equipConfig.GetAttribute("extendvalue0")),new Vector3(0f,0f,itemx.transform.position.z-1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
									}
									
									if(int.Parse(equipConfig.GetAttribute("extendvalue1"))>0 && int.Parse(equipConfig.GetAttribute("extendvalue1"))<5)
									{
										UISprite starimg = battleFieldView.AddImage(itemx,"starimg",atlas,"blueprintstar_"+int.Parse(equipConfig.GetAttribute("extendvalue1")),new Vector3(-30f,1f,itemx.transform.position.z-1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
										Configration.setAnchor(starimg,itemxImg,0,starimg.width,3,3+starimg.height,0,0,0,0);
									}
									else
									{
										UISprite starimg = battleFieldView.AddImage(itemx,"starimg",atlas,"blueprintstar_"+int.Parse(equipConfig.GetAttribute("extendvalue1")),new Vector3(29f,1f,itemx.transform.position.z-1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Right, UISprite.FillDirection.Horizontal);
										Configration.setAnchor(starimg,itemxImg,-starimg.width,0,3,3+starimg.height,1,1,0,0);
									}
								}
							}
							else if(Configration.equiptype[gameStatus.GameReward[i][0]] == 18)
							{
								System.Xml.XmlElement equipConfig = Configration.getEquipmentConfig(gameStatus.GameReward[i][0]);
								if(equipConfig != null)
								{
									XmlNodeList nodeList = Configration.configXML.SelectNodes("Heros/Hero[@id="+int.Parse(equipConfig.GetAttribute("extendvalue0"))+"]");
									for (int j = 0; j < nodeList.Count; j++)
									{
										XmlElement tmpEle = (XmlElement)nodeList[j];
										GameObject heroheadimg = battleFieldView.AddSprite(itemx,"equipimg",Vector3.zero,Vector3.one*0.6f);
										battleFieldView.AddImage(heroheadimg,"heroicon","soldierAtlas","herohead_"+tmpEle.GetAttribute("icon"),new Vector3(0f,-48f,heroheadimg.transform.position.z-1),Vector3.one,UISprite.Type.Sliced,UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
										
										if(int.Parse(equipConfig.GetAttribute("extendvalue1")) == 1)
										{
											battleFieldView.AddImage(itemx,"patchicon", "soldierAtlas", "patchicon",new Vector3(-15f,20f,itemx.transform.position.z-5),Vector3.one);
										}
									}
								}
							}
							else
							{
								UISprite bgImg = null;
								
								//按等级显示道具底框
								if(gameStatus.GameReward[i][2] == 0)
									bgImg = battleFieldView.AddImage(itemx,"equip"+i,"battleFieldAtlas","box_"+gameStatus.GameReward[i][2],new Vector3(0f,0f,-1f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								else
									bgImg = battleFieldView.AddImage(itemx,"equip"+i,"battleFieldAtlas","box_"+(gameStatus.GameReward[i][2]-1),new Vector3(0f,0f,-1f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								
								XmlNodeList nodelist = Configration.EquipmentXmlConfig.SelectNodes("Equipment[@id=" + gameStatus.GameReward[i][0] + "]");
								XmlElement ele = (XmlElement)nodelist[0];
								
								battleFieldView.AddImage(itemx,"equip"+i,atlas,"equip_"+Configration.getEquipmentIcon(gameStatus.GameReward[i][0]),new Vector3(0f,0f,-2f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								if(Configration.equiptype[gameStatus.GameReward[i][0]] < 5)
								{
									if(int.Parse(ele.GetAttribute("level")) >= 1 && int.Parse(ele.GetAttribute("level")) <= 5)
									{
										UISprite starimg = battleFieldView.AddImage(itemx,"starimg","materialAtlas","blueprintstar_"+int.Parse(ele.GetAttribute("level")),new Vector3(-30f,1f,itemx.transform.position.z-1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
										Configration.setAnchor(starimg,bgImg,0,starimg.width,3,3+starimg.height,0,0,0,0);
									}
									else if(int.Parse(ele.GetAttribute("level")) > 5)
									{
										UISprite starimg = battleFieldView.AddImage(itemx,"starimg","materialAtlas","blueprintstar_"+int.Parse(ele.GetAttribute("level")),new Vector3(29f,1f,itemx.transform.position.z-1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
										Configration.setAnchor(starimg,bgImg,-starimg.width,0,3,3+starimg.height,1,1,0,0);
									}
								}
							}
							
							string equipname = Configration.allequipmentName[(short)gameStatus.GameReward[i][0]];
							if(Configration.isEngVerBuilding)
							{
								UILabel itemName = battleFieldView.AddLabel(itemx, "name"+i, "MSYH",equipname, Color.white, new Vector3(0f, -50f, -1f), (Vector3.one * 16f), UILabel.Effect.Shadow);
								itemName.width = 103;
								NGUIFix26To35.SetUILabelOverflow(itemName, "ResizeHeight");
							}
							else
							{
								battleFieldView.AddLabel(itemx,"name"+i,"MSYH",equipname,Color.white,new Vector3(0f,-50f,-1f),Vector3.one*16f,UILabel.Effect.Shadow);
							}
							if(gameStatus.GameReward[i][1] > 1)
							{
								battleFieldView.AddLabel(itemx,"count"+i,"MSYH",string.Empty + gameStatus.GameReward[i][1],Color.white,new Vector3(26f,-30f,-1f),Vector3.one*16f,UILabel.Effect.Shadow,UIWidget.Pivot.BottomRight);
							}
						}
					}
					else
					{
						tipsLabel.gameObject.SetActive(true);
						tipsbgUI.gameObject.SetActive(true);
					}
				}
				else
				{
					battlelabel_1UI.gameObject.SetActive(false);
					loseiconUI.gameObject.SetActive(true);
					winItemg.SetActive(false);
					
					if(gameStatus.NewbieGuideStep == 23)
					{
						loseInfog.SetActive(false);
					}
				}
				winStarg.SetActive(false);
				okbutton.gameObject.SetActive(true);
				gobutton.gameObject.SetActive(false);
				exitbutton.gameObject.SetActive(false);
				for(int i = 0;i < gameStatus.Evaluation;i++)
				{
					starUI[i].gameObject.SetActive(true);
				}
			}
			else if(gameStatus.FightingType == 5)
			{
				// Tower battles (type 5) hide money, experience and reward icons, reuse the two
				// labels for countdown texts, and offer go and exit after a win.
				winItemg.SetActive(false);
				loseInfog.SetActive(false);
				goldiconUI.gameObject.SetActive(false);
				expiconUI.gameObject.SetActive(false);
				battlelabel_1UI.gameObject.SetActive(false);
				battlelabel_0UI.gameObject.SetActive(false);
				
				if(gameStatus.WinSide == 1)
				{
					// Countdown to the next tower number divisible by 3: for BabelTowerNum 7 it is
					// 3 - 1 = 2; at a multiple of 3 the expression gives 3, and a yellow text is
					// shown instead.
					if(3 - gameStatus.BabelTowerNum % 3 == 3)
					{
						battlegoldlab.text = Common.getLocaleString("cs_BattleFieldMediator_552_0");
						battlegoldlab.color = Color.yellow;
					}
					else
					{
						battlegoldlab.text = Common.getLocaleString("cs_BattleFieldMediator_554_0")+(3 - gameStatus.BabelTowerNum % 3)+Common.getLocaleString("cs_BattleFieldMediator_554_1");
						battlegoldlab.color = Color.white;
					}
					
					// The same countdown for multiples of 5: 7 gives 5 - 2 = 3, and a multiple of
					// 5 shows the yellow text.
					if(5 - gameStatus.BabelTowerNum % 5 == 5)
					{
						battleexplab.text = Common.getLocaleString("cs_BattleFieldMediator_557_0");
						battleexplab.color = Color.yellow;
					}
					else
					{
						battleexplab.text = Common.getLocaleString("cs_BattleFieldMediator_559_0")+(5 - gameStatus.BabelTowerNum % 5)+Common.getLocaleString("cs_BattleFieldMediator_559_1");
						battleexplab.color = Color.white;
					}
					
					winiconUI.gameObject.SetActive(true);
					battlegoldlab.gameObject.transform.localPosition = new Vector3(-165f,3f,-1f);
					
					starLabel.text = "X" + gameStatus.BabelType;

					for(int i = 0; i < gameStatus.Evaluation; i++)
					{
						stariconUI[i].gameObject.SetActive(true);
					}
					// Shows BabelType times Evaluation earned stars, e.g. 2 times 3 fills six of
					// the nine slots.
					for(int i = 0; i < gameStatus.BabelType*gameStatus.Evaluation; i++)
					{
						getstarUI[i].gameObject.SetActive(true);
					}
					for(int i = 0;i < gameStatus.Evaluation;i++)
					{
						starUI[i].gameObject.SetActive(true);
					}
					okbutton.gameObject.SetActive(false);
					gobutton.gameObject.SetActive(true);
					exitbutton.gameObject.SetActive(true);
				}
				else
				{
					// After a tower loss only the exit button remains, moved to the bottom centre,
					// with the star tip shown.
					battlelabel_3UI.gameObject.SetActive(false);
					loseiconUI.gameObject.SetActive(true);
					
					battleloselab.text = Common.getLocaleString("cs_BattleFieldMediator_581_0");
					
					startipsLabel.gameObject.SetActive(true);
					startipsbgUI.gameObject.SetActive(true);
					
					okbutton.gameObject.SetActive(false);
					gobutton.gameObject.SetActive(false);
					exitbutton.gameObject.SetActive(true);
					exitbutton.gameObject.transform.localPosition = new Vector3(0f,-183f,0f);
				}
			}
			else
			{
				// All other types: after a win the hero row moves up, and a non-empty reward list
				// replaces the tip with the reward items.
				if(gameStatus.WinSide == 1)
				{
					hero.transform.localPosition = new Vector3(0f,-25f,-11f);
					
					
					loseInfog.SetActive(false);
					winiconUI.gameObject.SetActive(true);
					battlegoldlab.transform.localPosition = new Vector3(-30f,3f,-1f);
					//summary battle result
					
					battlegoldlab.text = string.Empty + gameStatus.GameRewardMoney;
					battleexplab.text = string.Empty + gameStatus.PlayerExp;
					
					
					
					tipsLabel.gameObject.SetActive(true);
					tipsbgUI.gameObject.SetActive(true);
					Debug.LogWarning("reward.length="+gameStatus.GameReward.Length);
					if(gameStatus.GameReward.Length > 0)
					{
						tipsLabel.gameObject.SetActive(false);
						tipsbgUI.gameObject.SetActive(false);
						
						for (int i = 0; i < gameStatus.GameReward.Length; i++)
						{
							string atlas = string.Empty;
							switch(Configration.equiptype[gameStatus.GameReward[i][0]])
							{
								case 0:
								case 1:
								case 2:
								case 3:
								case 4:
								case 5:
								atlas = "equipAtlas";
								break;
								case 6:
								case 7:
								case 10:
								case 18:
								case 20:
								case 22:
								atlas = "materialAtlas";
								break;
								case 8:
								case 9:
								case 11:
								case 14:
								case 15:
								case 16:
								case 17:
								case 19:
								case 21:
								atlas = "mallAtlas";
								break;
								// Type 24 items use their own atlas and a stone sprite chosen from
								// the item id instead of the equipment icon.
								case 24:
								atlas = "holystoneAtlas";
								break;
							}
							if(gameStatus.GameReward[i][0] == 321)
							{
								atlas = "newgeneralAtlas";
							}
							GameObject itemx = battleFieldView.AddSprite(winItemg,"item_"+i,new Vector3(-100+i*105,0,0),Vector3.one);
							if(Configration.equiptype[gameStatus.GameReward[i][0]] == 24)
							{
								battleFieldView.AddImage(itemx,"equip"+i,"battleFieldAtlas","box",new Vector3(0f,0f,-1f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								battleFieldView.AddImage(itemx,"equip"+i,atlas,"stone_"+(gameStatus.GameReward[i][0]-615),new Vector3(0f,0f,-2f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								string equipname = Configration.allequipmentName[(short)gameStatus.GameReward[i][0]];
								if(Configration.isEngVerBuilding)
								{
									UILabel itemName = battleFieldView.AddLabel(itemx,"name"+i,"MSYH",equipname,Color.white,new Vector3(0f,-50f,-1f),Vector3.one*16f,UILabel.Effect.Shadow);
									itemName.width = 103;
									NGUIFix26To35.SetUILabelOverflow(itemName, "ResizeHeight");
								}
								else
								{
									battleFieldView.AddLabel(itemx,"name"+i,"MSYH",equipname,Color.white,new Vector3(0f,-50f,-1f),Vector3.one*16f,UILabel.Effect.Shadow);
								}
							}
							else
							{
								battleFieldView.AddImage(itemx,"equip"+i,"battleFieldAtlas","box",new Vector3(0f,0f,-1f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								
								battleFieldView.AddImage(itemx,"equip"+i,atlas,"equip_"+Configration.getEquipmentIcon(gameStatus.GameReward[i][0]),new Vector3(0f,0f,-2f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								string equipname = Configration.allequipmentName[(short)gameStatus.GameReward[i][0]];
								if(Configration.isEngVerBuilding)
								{
									UILabel itemName = battleFieldView.AddLabel(itemx,"name"+i,"MSYH",equipname,Color.white,new Vector3(0f,-50f,-1f),Vector3.one*16f,UILabel.Effect.Shadow);
									itemName.width = 103;
									NGUIFix26To35.SetUILabelOverflow(itemName, "ResizeHeight");
								}
								else
								{
									battleFieldView.AddLabel(itemx,"name"+i,"MSYH",equipname,Color.white,new Vector3(0f,-50f,-1f),Vector3.one*16f,UILabel.Effect.Shadow);
								}
							}
							
							
							if(gameStatus.GameReward[i][1] > 1)
							{
								battleFieldView.AddLabel(itemx,"count"+i,"MSYH",string.Empty + gameStatus.GameReward[i][1],Color.white,new Vector3(26f,-30f,-1f),Vector3.one*16f,UILabel.Effect.Shadow,UIWidget.Pivot.BottomRight);
							}
							
							
						}
						
					}
				}
				else
				{
					// After a loss money and experience are still listed; a non-empty reward list
					// hides the loss info and the tip and shows battlelabel_1 again.
					hero.transform.localPosition = new Vector3(0f,-25f,-11f);
					battlelabel_1UI.gameObject.SetActive(false);
					loseiconUI.gameObject.SetActive(true);
					battlegoldlab.transform.localPosition = new Vector3(-30f,3f,-1f);
					//summary battle result
					
					battlegoldlab.text = string.Empty + gameStatus.GameRewardMoney;
					battleexplab.text = string.Empty + gameStatus.PlayerExp;
					
					Debug.Log("reward.length="+gameStatus.GameReward.Length);
					if(gameStatus.GameReward.Length > 0)
					{
						loseInfog.SetActive(false);
						battlelabel_1UI.gameObject.SetActive(true);
						tipsLabel.gameObject.SetActive(false);
						tipsbgUI.gameObject.SetActive(false);
						
						for (int i = 0; i < gameStatus.GameReward.Length; i++)
						{
							string atlas = string.Empty;
							switch(Configration.equiptype[gameStatus.GameReward[i][0]])
							{
								case 0:
								case 1:
								case 2:
								case 3:
								case 4:
								case 5:
								atlas = "equipAtlas";
								break;
								case 6:
								case 7:
								case 10:
								case 18:
								case 20:
								case 22:
								atlas = "materialAtlas";
								break;
								case 8:
								case 9:
								case 11:
								case 14:
								case 15:
								case 16:
								case 17:
								case 19:
								case 21:
								atlas = "mallAtlas";
								break;
								case 24:
								atlas = "holystoneAtlas";
								break;
							}
							GameObject itemx = battleFieldView.AddSprite(winItemg,"item_"+i,new Vector3(-100+i*105,0,0),Vector3.one);
							if(Configration.equiptype[gameStatus.GameReward[i][0]] == 24)
							{
								battleFieldView.AddImage(itemx,"equip"+i,"battleFieldAtlas","box",new Vector3(0f,0f,-1f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								battleFieldView.AddImage(itemx,"equip"+i,atlas,"stone_"+(gameStatus.GameReward[i][0]-615),new Vector3(0f,0f,-2f),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								
								string equipname = Configration.allequipmentName[(short)gameStatus.GameReward[i][0]];
								if(Configration.isEngVerBuilding)
								{
									UILabel itemName = battleFieldView.AddLabel(itemx,"name"+i,"MSYH",equipname,Color.white,new Vector3(0f,-50f,-1f),Vector3.one*16f,UILabel.Effect.Shadow);
									itemName.width = 103;
									NGUIFix26To35.SetUILabelOverflow(itemName, "ResizeHeight");
								}
								else
								{
									battleFieldView.AddLabel(itemx,"name"+i,"MSYH",equipname,Color.white,new Vector3(0f,-50f,-1f),Vector3.one*16f,UILabel.Effect.Shadow);
								}
								
								
							}
							
							if(gameStatus.GameReward[i][1] > 1)
							{
								battleFieldView.AddLabel(itemx,"count"+i,"MSYH",string.Empty + gameStatus.GameReward[i][1],Color.white,new Vector3(26f,-30f,-1f),Vector3.one*16f,UILabel.Effect.Shadow,UIWidget.Pivot.BottomRight);
							}
						}
					}
				}

				// Types 11 and 12 offer go and exit after a win; every other case in this branch
				// gets only the OK button.
				if(gameStatus.FightingType == 11 || gameStatus.FightingType == 12)
				{
					if(gameStatus.WinSide == 1)
					{
						battleStarg.SetActive(false);
						winStarg.SetActive(false);
						okbutton.gameObject.SetActive(false);
						gobutton.gameObject.SetActive(true);
						exitbutton.gameObject.SetActive(true);
					}
					else
					{
						battleStarg.SetActive(false);
						winStarg.SetActive(false);
						okbutton.gameObject.SetActive(true);
						gobutton.gameObject.SetActive(false);
						exitbutton.gameObject.SetActive(false);
					}
				}
				else
				{
					battleStarg.SetActive(false);
					winStarg.SetActive(false);
					okbutton.gameObject.SetActive(true);
					gobutton.gameObject.SetActive(false);
					exitbutton.gameObject.SetActive(false);
				}
			}
			
			// Kept hidden until the game-over code activates it.
			battleDialog.SetActive(false);
		}

		private IEnumerator tweenMatsColor(float time)
		{
			float timeInterval = 0.05f;
			int count = (int)(time / timeInterval);
			int changeStep = 255 / count;
			for (int i = 255 - changeStep; i > 11; i -= changeStep)
			{
				if (i < 11)
				{
					i = 11;
				}
				foreach (Material mat in matsNeed2Change)
				{
					mat.SetColor("_Color", new Color32((byte)i,(byte)i,(byte)i,255));
				}
				yield return new WaitForSeconds(timeInterval);
			}
			battleFieldView.StartCoroutine(startBattle());
		}
		
		/// <summary>
		/// Finds where the side changes in Players, plays the entrance effect for both halves,
		/// makes everyone visible after 0.3 seconds and then applies the chosen game speed.
		/// </summary>
		private IEnumerator playAppearAnimation()
		{
			int _team = 0;
			int _key = 0;
			for(int i = 0;i<gameStatus.Soldiers.Length;i++)
			{
				// _key ends at the last index where the side changes: sides {0, 0, 0, 1, 1} give
				// 3, the first enemy. With only one side present it stays 0 and the second loop
				// covers everyone.
				if(_team != gameStatus.Players[i].side)      //判断敌我是否切换
				{
					_key = i;
					_team = gameStatus.Players[i].side;
				}
			}

			for(int j = 0; j < _key ;j++)
			{
				gameStatus.Soldiers[j].playAppearEffect(64, 1.5f);   //我方登场动画
			}
			
			for(int k = _key; k < gameStatus.Soldiers.Length;k++)
			{
				gameStatus.Soldiers[k].playAppearEffect(64,1.5f);    //敌方登场动画
			}

			// Soldiers become visible only after the effect has played for 0.3 seconds.
			yield return new WaitForSeconds(0.3f);                   //延时

			for(int m = 0; m < _key ;m++)
				Common.setVisible(gameStatus.Soldiers[m].gameObject, true);    //我方士兵出现

			for(int n = _key; n < gameStatus.Soldiers.Length; n++)
				Common.setVisible(gameStatus.Soldiers[n].gameObject, true);    //敌方士兵出现
				
			// Marks the entrances as finished; startBattle reads this when deciding to show the
			// skip and speed buttons.
			ischickbut = true;
			// The game speed from FightSpeed takes effect only after the entrances.
			setTimeScale(gameStatus.FightSpeed);
		}
		
		/// <summary>
		/// Runs the fight as a polling loop every 0.05 seconds. With no current soldier it either
		/// advances the round (behaviour id -1) or picks the soldier named by fight.beh.id; a free
		/// soldier is handed the behaviour, and a soldier neither free nor busy is reset and
		/// released after the round advances. The loop ends once fight.winside is no longer -1,
		/// which also happens when skipFightToGameover writes it, and then buffs are cleared and
		/// showGameOver runs.
		/// </summary>
		private IEnumerator startBattle()
		{
			// A new Fight is built from the players, seed and damage multiplier each time this
			// coroutine starts, and the first round is prepared at once.
			fight = new Fight(gameStatus.Players, gameStatus.Seed, gameStatus.MultipleDmg);
			fight.nextRound();
			
			// The buttons appear only outside FightingType 4 and only if the entrance animation
			// has already set ischickbut.
			if(gameStatus.FightingType != 4 && ischickbut)
			{
				skipButtong.SetActive(true);
				speedg.SetActive(true);
			}
			
			yield return new WaitForSeconds(1f);
			
			while (fight.winside == -1)
			{
				
				if (curSoldier == null)
				{
					if (fight.beh.id == -1)
					{
						fight.nextRound();
					}
					else
					{
						// fight.beh.id indexes gameStatus.Soldiers, which shares the order of
						// Players.
						curSoldier = gameStatus.Soldiers[fight.beh.id];
					}
				}
				else if (curSoldier.isFree)
				{
					curSoldier.nextRound(fight.beh);
				}
				else if (!curSoldier.isbusy)
				{
					//it is game over !
					if (fight.winside != -1) 
					{
						if(gameStatus.FightingType == 4)
						{
							gameStatus.NpcType = 4;
							SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
						}
						else
						{
							// 如果是输了
							if (fight.winside == 0) 
							{
								isupmove = true;
								battleDialog.SetActive(true);
								if(gameStatus.FightingType == 5)
								{
									babelLevelg.SetActive(false);
								}
								panBattle.gameObject.SetActive(false);
								fightroundbg.gameObject.SetActive(false);
								roundCountLab.gameObject.SetActive(false);
								
								if(gameStatus.IsMusic)
								{
									AudioController.PlayMusic("battlelose");
								}
								isEffect = false;
							}
							// 如果是赢了
							if (fight.winside == 1)
							{
								isupmove = true;
								battleDialog.SetActive(true);
								if(gameStatus.FightingType == 5)
								{
									babelLevelg.SetActive(false);
								}
								fightroundbg.gameObject.SetActive(false);
								roundCountLab.gameObject.SetActive(false);
								panBattle.gameObject.SetActive(false);
								
								if(gameStatus.IsMusic)
								{
									AudioController.PlayMusic("battlewin");
								}
								isEffect = false;
							}
						}
					}
					else
					{
						fight.nextRound();

						// The finished soldier's state is reset before it is released, so the next
						// pick starts from UNKNOWN.
						curSoldier.setState(SoldierView.State.UNKNOWN);
						curSoldier = null;
					}
				}
				yield return new WaitForSeconds(0.05f);
			}
			
			// last round effect
			stopBufferEffect();
			
			
			showGameOver();
		}
		
		// 停止所有士兵的buffeef
		private void stopBufferEffect()
		{
			// An empty buff array clears each soldier's buff display; null slots are skipped.
			for (int i = 0; i < gameStatus.Soldiers.Length; i++)
			{
				if(gameStatus.Soldiers[i] != null)
					gameStatus.Soldiers[i].ReplaceBuf(new byte[]{});
			}
		}
		
		// 跳过战斗并直接结束
		private void skipFightToGameover()
		{
			// Ends the battle at once with the server's result. It repeats the level-up and guide
			// popups of showGameOver, writes WinSide into fight.winside so the startBattle loop
			// exits on its next check (which then runs showGameOver as well), and opens the result
			// dialog.
			if(gameStatus.NpcType == 6 && gameStatus.FightingType == 0)
			{
				gameStatus.Firstarenafight = true;
			}
			
			if(gameStatus.Islevelchange)
			{
				gameStatus.Islevelchange = false;
				Debug.LogWarning("角色升级");
				// At these three player levels NpcType becomes 6 and NewBuildOpenStep is reset,
				// and a guide popup is queued before the level-up popup.
				if(myInfo.Level == 11 || myInfo.Level == 15 || myInfo.Level == 20)
				{
					gameStatus.NpcType = 6;
					gameStatus.NewBuildOpenStep = 0;
					SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
				}
				
				SendNotification("CMD_PopupMenuCommand", typeof(LvUpMediator));
			}
			
			if(gameStatus.FightingType == 4)
			{
				gameStatus.NpcType = 4;
				SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
			}
			else
			{
				// winside is signed because -1 stands for undecided in the startBattle loop.
				fight.winside = (sbyte)gameStatus.WinSide;
				skipButtong.SetActive(false);
				
				// if I lose the battle
				if (gameStatus.WinSide == 0) 
				{
					isupmove = true;
					battleDialog.SetActive(true);
					if(gameStatus.FightingType == 5)
					{
						babelLevelg.SetActive(false);
					}
					fightroundbg.gameObject.SetActive(false);
					roundCountLab.gameObject.SetActive(false);
					panBattle.gameObject.SetActive(false);

					if(gameStatus.IsMusic)
					{
						AudioController.PlayMusic("battlelose");
					}
					isEffect = false;
					
					// With NpcType 6 the three increase buttons found by name lose their colliders
					// and the OK button is enabled.
					if(gameStatus.NpcType == 6)
					{
						if(GameObject.Find("increase_1")!=null)
							GameObject.Find("increase_1").GetComponent<BoxCollider>().enabled = false;
						if(GameObject.Find("increase_2")!=null)
							GameObject.Find("increase_2").GetComponent<BoxCollider>().enabled = false;
						if(GameObject.Find("increase_3")!=null)
							GameObject.Find("increase_3").GetComponent<BoxCollider>().enabled = false;
						okbutton.enabled=true;
					}
				}
				
				// if I win the battle
				if (gameStatus.WinSide == 1)
				{
					isupmove = true;
					battleDialog.SetActive(true);
					if(gameStatus.FightingType == 5)
					{
						babelLevelg.SetActive(false);
					}
					panBattle.gameObject.SetActive(false);
					fightroundbg.gameObject.SetActive(false);
					roundCountLab.gameObject.SetActive(false);
					// A win returns the game to normal speed for the dialog.
					Time.timeScale = 1f;
					if(gameStatus.IsMusic)
					{
						AudioController.PlayMusic("battlewin");
					}
					isEffect = false;
				}
				//这个是用于测试，忽略步骤动画显示seed
				if(Configration.isTestMode)
				{
					// | is the non-short-circuit or on bools; both comparisons run, and the
					// outcome equals ||.
					if(gameStatus.FightingType == 10 | gameStatus.FightingType == 9)
					{
						battleFieldView.AddLabel(exploreDialog,"labStatus",string.Empty,"Round " + fight.Round + " 服" + gameStatus.LastLife + "/客" + SoldierData.tmpLife + "\n" + gameStatus.Seed,Color.white,new Vector3(152f,-159f,-10f),new Vector3(22,22,1),UILabel.Effect.Outline);
					}
					else
					{
						battleFieldView.AddLabel(battleDialog,"labStatus",string.Empty,"Round " + fight.Round + " 服" + gameStatus.LastLife + "/客" + SoldierData.tmpLife + "\n" + gameStatus.Seed,Color.white,new Vector3(152f,-159f,-10f),new Vector3(22,22,1),UILabel.Effect.Outline);
					}
				}
			}
		}
		
		
		
		/// <summary>
		/// Called when the win camera move ends; activates the dialog if it exists, returns to
		/// normal speed and plays the win music.
		/// </summary>
		private void showWinDialog()
		{
			isupmove = true;
			if(battleDialog != null)
			{
				battleDialog.SetActive(true);
			}
			Time.timeScale = 1f;
			if(gameStatus.IsMusic)
			{
				AudioController.PlayMusic("battlewin");
			}
			isEffect = false;
		}

		/// <summary>
		/// Final step after the fight loop or a skip: it stops camera control, resets the
		/// background tint, queues level-up popups, parks the formation banners and shows the loss
		/// or win presentation.
		/// </summary>
		private void showGameOver ()
		{
			CameraController.Instance.SetControllable (false);
			MaterialColorTween tween = MaterialColorTween.GetTween(battleBackGround);
			tween.ColorReturn();
			if(gameStatus.NpcType == 6 && gameStatus.FightingType == 0)
			{
				gameStatus.Firstarenafight = true;
			}
			
			if(gameStatus.Islevelchange)
			{
				gameStatus.Islevelchange = false;
				Debug.LogWarning("角色升级");
				if(myInfo.Level == 11 || myInfo.Level == 15 || myInfo.Level == 20)
				{
					gameStatus.NpcType = 6;
					gameStatus.NewBuildOpenStep = 0;
					SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
				}
				
				SendNotification("CMD_PopupMenuCommand", typeof(LvUpMediator));
			}
			
			// Formation banners are parked off screen through this mediator's own notifications,
			// which it lists in ListNotificationInterests.
			SendNotification(HIDE_MY_FORMATION);
			SendNotification(HIDE_ENEMY_FORMATION);
			
			if(gameStatus.FightingType == 4)
			{
				gameStatus.NpcType = 4;
				SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
			}
			else
			{
				skipButtong.SetActive(false);
				speedg.SetActive(false);
				//如果我输了战斗
				if (fight.winside == 0) 
				{
					isupmove = true;
					battleDialog.SetActive(true);
					if(gameStatus.FightingType == 5)
					{
						babelLevelg.SetActive(false);
					}
					panBattle.gameObject.SetActive(false);
					fightroundbg.gameObject.SetActive(false);
					roundCountLab.gameObject.SetActive(false);
					
					if(gameStatus.IsMusic)
					{
						AudioController.PlayMusic("battlelose");
					}
					isEffect = false;
					
					Umeng.GA.FailLevel(gameStatus.CurrentLevelID.ToString());
					
					if(gameStatus.NpcType == 6)
					{
						if(GameObject.Find("increase_1")!=null)
							GameObject.Find("increase_1").GetComponent<BoxCollider>().enabled = false;
						if(GameObject.Find("increase_2")!=null)
							GameObject.Find("increase_2").GetComponent<BoxCollider>().enabled = false;
						if(GameObject.Find("increase_3")!=null)
							GameObject.Find("increase_3").GetComponent<BoxCollider>().enabled = false;
						okbutton.enabled=true;
					}
				}
				
				//如果我赢了战斗
				if (fight.winside == 1)
				{
					// The win camera move starts here and its end event calls showWinDialog, while
					// the dialog itself is activated right away below.
					CameraController.Instance.PlayCameraWin(BattleSpace.transform);
					CameraController.Instance.OnPlayCameraWinEnd += new System.EventHandler(OnPlayCameraWinEnd);
					
					battleDialog.SetActive(true);
					if(gameStatus.FightingType == 5)
					{
						babelLevelg.SetActive(false);
					}
					fightroundbg.gameObject.SetActive(false);
					roundCountLab.gameObject.SetActive(false);
					panBattle.gameObject.SetActive(false);
					// Every surviving side-0 soldier plays the same behaviour id.
					foreach (SoldierView sol in gameStatus.Soldiers)
					{
						if (sol.SoldierData.side == 0 && !sol.SoldierData.isdead)
						{
							sol.PlayBehavior(-12);
						}
					}
					// The message is handed to the socket proxy by setting its Data.
					Message msg = new Message(5, 3);
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
					
					// Closes the analytics level started in initBattleField.
					Umeng.GA.FinishLevel(gameStatus.CurrentLevelID.ToString());
				}
				
				//这个是用于测试，忽略步骤动画显示seed
				if(Configration.isTestMode)
				{
					if(gameStatus.FightingType == 10 | gameStatus.FightingType == 9)
					{
						battleFieldView.AddLabel(exploreDialog,"labStatus",string.Empty,"Round " + fight.Round + " 服" + gameStatus.LastLife + "/客" + SoldierData.tmpLife + "\n" + gameStatus.Seed,Color.white,new Vector3(152f,-159f,-10f),new Vector3(22,22,1),UILabel.Effect.Outline);
					}
					else
					{
						battleFieldView.AddLabel(battleDialog,"labStatus",string.Empty,"Round " + fight.Round + " 服" + gameStatus.LastLife + "/客" + SoldierData.tmpLife + "\n" + gameStatus.Seed,Color.white,new Vector3(152f,-159f,-10f),new Vector3(22,22,1),UILabel.Effect.Outline);
					}
				}
			}
		}
		
		public void hideScene()
		{
		}
		
		public void showScene()
		{
		}
		
		/// <summary>
		/// Hides every living soldier except the current attacker and the listed targets, matching
		/// targets by fight_index against the index in Players; curSoldier must be set before this
		/// is called.
		/// </summary>
		public void hideSoldierButWithoutTarget(List<SoldierData> target)
		{
			SoldierData att = curSoldier.SoldierData;
			for (int i = 0; i < gameStatus.Players.Count; ++i)
			{
				if (0 < gameStatus.Players[i].life)
				{
					if (i != att.fight_index)
					{
						bool isInHideList = false;
						if(target != null)
						{
							foreach (SoldierData item in target)
							{
								
								if (i == item.fight_index)
								{
									isInHideList = true;
									break;
								}
							}
						}
						if (!isInHideList)
						{
							gameStatus.Soldiers[i].Visible = false;
						}
					}
					else
					{
						continue;
					}
				}
			}	
		}
		
		/// <summary>
		/// Reactivates each soldier whose life is above zero.
		/// </summary>
		public void showAllSoldier()
		{
			for (int i = 0; i < gameStatus.Players.Count; ++i)
			{
				if (0 < gameStatus.Players[i].life)
					gameStatus.Soldiers[i].gameObject.SetActive(true);
			}
		}
		
		/// <summary>
		/// Releases the battle scene: it detaches the camera, destroys the background, models and
		/// BattleSpace, drops their cache keys so HasResource no longer finds them, and unloads
		/// unused assets. It often runs twice, directly and from OnRemove, so the roots are
		/// null-checked and reset.
		/// </summary>
		void doDestory()
		{
			// If the camera sits under BattleSpace, destroying BattleSpace would take it along;
			// unparenting it first avoids that.
			CameraController.Instance.transform.parent = null;
			CameraController.Instance.SetControllable (false);
			if (battleBackGround != null)
			{
				GameObject.Destroy(battleBackGround);
				battleBackGround = null;
				resourceCache.RemoveResource("battleBackGround");
			}
			
			if (soldierFBXGOs != null)
			{
				foreach (GameObject soldierFBXGO in soldierFBXGOs)
				{
					GameObject.Destroy(soldierFBXGO);
				}
				resourceCache.RemoveResource("SoldierFBXs");
			}
			
			if (BattleSpace != null)
			{
				GameObject.Destroy(BattleSpace) ;
				BattleSpace = null;
			}
			
			
			Resources.UnloadUnusedAssets();
			CameraController.Instance.SetCameraActive(false);
		}
		
		/// <summary>
		/// Maps FightSpeed to a global time scale: 1 gives 1, 2 gives 1.2, 3 gives 2.4 and 4 gives
		/// 4. Any other value keeps the previous timeScale field but still writes it to
		/// Time.timeScale.
		/// </summary>
		private void setTimeScale(int speed)
		{
			switch (speed)
			{
				case 1:
					timeScale = 1f;
					break;
				case 2:
					timeScale = 1.2f;
					break;
				case 3:
					timeScale = 2.4f;
					break;
				case 4:
					timeScale = 4f;
					break;
			}
			Time.timeScale = timeScale;
		}
		
		public override void OnClick(GameObject sender)
		{
			base.OnClick(sender);
			string[] nameParts = sender.name.Split('_');
			// Every tap, including speed and card taps, clears reward money and experience in the
			// shared state; labels already filled by Init keep their text.
			gameStatus.GameRewardMoney = 0;
			gameStatus.PlayerExp = 0;
			switch (sender.name)
			{
				// The overcard button leaves the card screen for the explore dialog.
				case "overcard":
				{
					doDestory();
					Facade.RemoveMediator(MEDIATOR_NAME);
					SendNotification("SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR");
					SendNotification("CMD_ChangeScreenCommand", typeof(ExploreDialogMediator));
					break;
				}
				case "okbutton":
				{
					if(gameStatus.FightingType == 9 || gameStatus.FightingType == 10)
					{
						// Explore type 4 after a win hides the dialog and sends a request; the
						// card grid appears when processNewExplore receives subtype 7.
						if(gameStatus.NewExploreType == 4)
						{
							if(gameStatus.WinSide == 1)
							{
								battleDialog.SetActive(false);
								Message msg = new Message(30, 7);
								Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
							}
							else
							{
								doDestory();
								Facade.RemoveMediator(MEDIATOR_NAME);
								SendNotification("SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR");
								SendNotification("CMD_ChangeScreenCommand", typeof(ExploreDialogMediator));
							}
						}
						else
						{
							doDestory();
							Facade.RemoveMediator(MEDIATOR_NAME);
							SendNotification("SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR");
							// A won explore battle rebuilds Players and Configs from the soldiers
							// flagged as fighting and reloads the explore scene; a loss returns to
							// the explore dialog.
							if(gameStatus.WinSide == 1)
							{
								gameStatus.IsExplore = true;
								// Players and Configs are cleared and refilled together so their
								// indexes stay paired.
								gameStatus.Players.Clear();
								gameStatus.Configs.Clear();
								gameStatus.SceneType = 100;
								foreach (SoldierData soldier in myInfo.Soldiers.Values)
								{
									if(soldier.isFighting)
									{
										// Copies the equipment ids into an int array for
										// getConfig.
										int[] equipments = new int[soldier.equipments.Length];
										for (int i = 0; i < soldier.equipments.Length; i++)
										{
											equipments[i] = soldier.equipments[i];
											Debug.LogWarning("soldier.equipments[i]=" + soldier.equipments[i]);
										}
										gameStatus.Configs.Add(Configration.getConfig(soldier.job, equipments, soldier.hero));
										gameStatus.Players.Add(soldier);
									}
								}
								SendNotification("CMD_ChangeScreenCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Open, typeof(ResourceLoadingMediator), "ResourceLoadingMediator_ShowExplore"));
							}
							else
							{
								SendNotification("CMD_ChangeScreenCommand", typeof(ExploreDialogMediator));
							}
						}
					}
					else
					{
						doDestory();
						Facade.RemoveMediator(MEDIATOR_NAME);
						SendNotification("SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR");
						// The remaining types pick the next screen by FightingType; any type not
						// listed goes to the friend screen.
						switch(gameStatus.FightingType)
						{
							case 3:
								// These guide steps, two of them only at a set player level, go to
								// the hall instead of the map.
								if(gameStatus.NewbieGuideStep == 4 || gameStatus.NewbieGuideStep == 8 || gameStatus.NewbieGuideStep == 16 || gameStatus.NewbieGuideStep == 23
								   || (gameStatus.NewbieGuideStep == 25 && myInfo.Level == 10)
								   || (gameStatus.NewbieGuideStep == 27 && myInfo.Level == 12))
								{
									SendNotification("CMD_ChangeScreenCommand", typeof(GameHallMediator));
								}
								else
								{
									// NewMapType 1 returns to the world map, any other value to
									// the search dialog, and IsReturnSearch is set in both cases.
									if(gameStatus.NewMapType == 1)
									{
										SendNotification("CMD_ChangeScreenCommand", typeof(WorldMapMediator));
									}
									else
									{
										SendNotification("CMD_ChangeScreenCommand", typeof(SearchDialogMediator));
									}
									gameStatus.IsReturnSearch = true;
								}
								break;
							case 2:
								SendNotification("CMD_ChangeScreenCommand", typeof(ArenaMediator));
								break;
							case 0:
								SendNotification("CMD_ChangeScreenCommand", typeof(NewFightRoomMediator));
								break;
							case 9:
							case 10:
								gameStatus.IsExplore = true;
								gameStatus.Players.Clear();
								gameStatus.Configs.Clear();
								gameStatus.SceneType = 100;
								foreach (SoldierData soldier in myInfo.Soldiers.Values)
								{
									if(soldier.isFighting)
									{
										int[] equipments = new int[soldier.equipments.Length];
										for (int i = 0; i < soldier.equipments.Length; i++)
										{
											equipments[i] = soldier.equipments[i];
											Debug.LogWarning("soldier.equipments[i]=" + soldier.equipments[i]);
										}
										gameStatus.Configs.Add(Configration.getConfig(soldier.job, equipments, soldier.hero));
										gameStatus.Players.Add(soldier);
									}
								}
								SendNotification("CMD_ChangeScreenCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Open, typeof(ResourceLoadingMediator), "ResourceLoadingMediator_ShowExplore"));
								break;
							case 11:
							case 12:
								SendNotification("CMD_ChangeScreenCommand", typeof(GameHallMediator));
								break;
							case 13:
								SendNotification("CMD_ChangeScreenCommand", typeof(GameHallMediator));
								break;
							case 14:
								gameStatus.IsWorldBossfight = true;
								SendNotification("CMD_ChangeScreenCommand", typeof(GameHallMediator));
								break;
							default:
								SendNotification("CMD_ChangeScreenCommand", typeof(FriendMediator));
								break;
						}
					}
					break;
				}
				case "gobutton":
				{
					// Types 11 and 12 send one request; every other type increases BabelTowerNum
					// before sending the tower request.
					switch(gameStatus.FightingType)
					{
						case 11:
						case 12:
						{
							Message msg = new Message(31, 2);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
							break;
						}
						default:
						{
							gameStatus.BabelTowerNum++;
							Message msg = new Message(26, 3);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
							break;
						}
					}
					break;
				}
				case "skipButton":
				{
					// World boss battles (type 14) can't be skipped. Otherwise VIP players skip at
					// once, players at level 15 or above skip unless SkipValue is 1 or 2 (each
					// shows its own tip), and lower levels get a tip.
					if(gameStatus.FightingType == 14)
					{
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = "世界BOSS无法跳过~";
						// Tip pattern used throughout: if the tips mediator is already open it is
						// removed and SHOW_TIPS is sent, otherwise a new tips popup is opened.
						if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
						{
							Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
							SendNotification("SHOW_TIPS");
						}
						else
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
					}
					else if(myInfo.Vip >= 1)
					{
						// Buffs are cleared before the result is forced.
						stopBufferEffect();
						skipFightToGameover();
					}
					else if(myInfo.Level >= 15)
					{
						if(gameStatus.SkipValue == 1)
						{
							gameStatus.TipsType = 2;
							gameStatus.dialogTips = Common.getLocaleString("cs_BattleFieldMediator_2158_0");
							if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
							{
								Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
								SendNotification("SHOW_TIPS");
							}
							else
								SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
						else if(gameStatus.SkipValue == 2)
						{
							gameStatus.TipsType = 2;
							gameStatus.dialogTips = Common.getLocaleString("cs_BattleFieldMediator_1800_0");
							if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
							{
								Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
								SendNotification("SHOW_TIPS");
							}
							else
								SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
						else
						{
							stopBufferEffect();
							skipFightToGameover();
						}
					}
					else
					{
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = Common.getLocaleString("cs_BattleFieldMediator_2161_0");
						if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
						{
							Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
							SendNotification("SHOW_TIPS");
						}
						else
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
					}
					break;
				}
				case "speed":
				{
					// Below level 5 the speed button only shows a tip; otherwise it toggles
					// FightSpeed between 2 and 3, applies the time scale and updates the icon.
					if(myInfo.Level < 5)
					{
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = Common.getLocaleString("cs_BattleFieldMediator_2174_0");
						if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
						{
							Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
							SendNotification("SHOW_TIPS");
						}
						else
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
					}
					else
					{
						if(gameStatus.FightSpeed == 2)
						{
							gameStatus.FightSpeed = 3;
						}
						else if(gameStatus.FightSpeed == 3)
						{
							gameStatus.FightSpeed = 2;
						}
						setTimeScale(gameStatus.FightSpeed);
						SetQuickFight();
					}
					break;
				}
				// The increase buttons leave the battle for the bag, church or formation screens,
				// each after the usual teardown.
				case "increase_1":
				{
					doDestory();
					Facade.RemoveMediator(MEDIATOR_NAME);
					SendNotification("SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR");
					gameStatus.IsTskJump = true;
					SendNotification("CMD_ChangeScreenCommand", typeof(BagMediator));
					break;
				}
				case "increase_2":
				{
					doDestory();
					Facade.RemoveMediator(MEDIATOR_NAME);
					SendNotification("SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR");
					gameStatus.musicType = 0;
					if(gameStatus.IsMusic)
					{
						AudioController.PlayMusic("bg_shop");
					}
					SendNotification("CMD_ChangeScreenCommand", typeof(ChurchMediator));
					break;
				}
				case "increase_3":
				{
					doDestory();
					Facade.RemoveMediator(MEDIATOR_NAME);
					SendNotification("SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR");
					SendNotification("CMD_ChangeScreenCommand", typeof(NewFormationMediator));
					break;
				}
				case "exitbutton":
				{
					// Types 11 and 12 change screen without tearing down or removing this
					// mediator; the default path removes it, so OnRemove tears the scene down,
					// then opens the tower popup.
					switch(gameStatus.FightingType)
					{
						case 11:
						case 12:
							SendNotification("CMD_ChangeScreenCommand", typeof(GameHallMediator));
							break;
						default:
							Facade.RemoveMediator(MEDIATOR_NAME);
							SendNotification("SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR");
							SendNotification("CMD_PopupMenuCommand", typeof(BabelMediator));
							break;
					}
					break;
				}
				case "talkSprite":
				{
					// Opening the chat destroys a win effect that is playing and clears
					// isPlayOverEffect.
					if(winEffectGO != null)
					{
						UnityEngine.Object.Destroy(winEffectGO);
						isPlayOverEffect = false;
					}
					SendNotification("CMD_PopupMenuCommand", typeof(FightChatMediator));
					break;
				}
				default:
				{
					// Card taps are accepted only while picks remain, and only once per slot. The
					// slot is stored in Index, marked as picked and sent as one byte, and
					// processNewExplore subtype 8 then acts on it.
					if(nameParts[0].Equals("cardlist") && opencardNum > 0)
					{
						Index = int.Parse(nameParts[1]);
						if(opencardIndex[Index] != 1)
						{
							opencardNum--;
							opencardIndex[Index] = 1;
							Message msg = new Message(30, 8);
							msg.writeByte(Index);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
						}
					}
					break;
				}
			}
		}

		private void OnDrawGizmos()
		{
			Gizmos.color = Color.red;
			if(BattleSpace != null)
			{
				float currentRiverHeight = Configration.RiverWidth + 6f * Configration.verticalDistance;
				float currentRiverWidth = Configration.horizontalNum*Configration.horizontalDistance;
				float rectX = 0f;
				float rectY = 0f;
				float verticalH = 0f;
				DrawHorizontalRect(rectX, rectY, currentRiverHeight, currentRiverWidth,verticalH, BattleSpace);
				for(int i = 0;i < Configration.verticalNum*Configration.horizontalNum;i++)
				{
					rectX = Configration.RiverWidth / 2 + i / Configration.horizontalNum * Configration.verticalDistance + Configration.verticalDistance / 2;
					rectY = i % Configration.horizontalNum* Configration.horizontalDistance - Configration.horizontalNum * Configration.horizontalDistance/2 +Configration.horizontalDistance / 2;
					DrawHorizontalRect(rectX, rectY, Configration.verticalDistance, Configration.horizontalDistance,verticalH, BattleSpace);
					DrawHorizontalRect(-rectX, -rectY, Configration.verticalDistance, Configration.horizontalDistance,verticalH, BattleSpace);
				}
			}
		}
		
		private void DrawHorizontalRect(float rectX, float rectY, float rectW, float rectH, float verticalH, GameObject o)
		{
			Vector3[] verts = new Vector3[]
			{
				new Vector3(rectX - rectW/2, verticalH, rectY - rectH/2),
				new Vector3(rectX - rectW/2, verticalH, rectY + rectH/2),
				new Vector3(rectX + rectW/2, verticalH, rectY + rectH/2),
				new Vector3(rectX + rectW/2, verticalH, rectY - rectH/2)
			};
			if(o != null)
			{
				for(int i =0;i<4;i++)
				{
					verts[i] = o.transform.TransformPoint(verts[i]);
				}
			}
			Gizmos.DrawLine(verts[0],verts[1]);
			Gizmos.DrawLine(verts[1],verts[2]);
			Gizmos.DrawLine(verts[2],verts[3]);
			Gizmos.DrawLine(verts[3],verts[0]);
		}
		

		
		/// <summary>
		/// Handles explore card replies: byte 0 is the header and byte 1 the subtype.
		/// </summary>
		private void processNewExplore(byte[] data)
		{
			dis.setBuffer(data);
			dis.setPosition(1);//skip the head
			
			switch(dis.readByte())
			{
			case 7:
			{
				
				Debug.LogWarning("card_init");
				
				// Subtype 7 carries six records: item id (short), count (number) and two bytes
				// that are read only to move the reader on.
				itemid = new short[6];
				count = new int[6];
	            for (int i = 0; i < 6; i++)
				{
					itemid[i] = dis.readShort();
					count[i] = dis.readNumber();
					byte equiptype = dis.readByte();
					byte equipquality = dis.readByte();
	            }
				
	            // The backs are built before the dialog is shown, and stay edge-on until their
	            // fronts turn.
	            cardOpenItemList();
	            
	            exploreDialog.SetActive(true);
	            
				break;
			}
			case 8:
			{
				Debug.LogWarning("CARD_OPEN");
				short result = dis.readShort();
				Debug.LogWarning("opencardNum="+opencardNum);
				
				//奖励为0，没打开卡片的处理
				if(result ==0)
				{
					// A zero result turns the tapped card's front edge-on; when that tween ends,
					// OnObjectTweenOver shows its back without grey, since the slot is already
					// marked as picked. Any other result changes nothing here.
					cardOpenBegin[Index].transform.rotation = Quaternion.identity;
					cardOpenBegin[Index].transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					addTween(TweenType.Rotation,cardOpenBegin[Index],UITweener.Method.EaseInOut,0.8f,Quaternion.Euler(new Vector3(0f, 90.0f, 0f)));
					startTween(true);
					// Refreshes the remaining-picks label with the count already lowered by the
					// tap.
					cardnumlab.text = Common.getLocaleString("cs_BattleFieldMediator_491_0")+opencardNum;
				}
				break;
			}
			}
		}
/**
     * 副本结束 
     * @param data
     * 
     */
		private void processdaymonster(byte[] data)
		{
			
			// Subtype 2 carries a short result code: 0 records an analytics event, sends a
			// follow-up message and leaves the battle, while any other code shows its text from
			// the string table as a tip.
			dis.setBuffer(data);
			dis.setPosition(1);//skip the head
			byte type = dis.readByte();
			switch(type)
			{
			case 2:
			{		
				 
				short reqtypelevel = dis.readShort();//错误提示类型
				 if(reqtypelevel == 0)
				 {		
					Dictionary<string,string> hashParm = new Dictionary<string, string>();
					hashParm["游戏账号"] = gameStatus.Username;
					hashParm["角色等级"] = "" + (myInfo.Level);
					hashParm["点击事件"] = "怪物攻城攻打次数";
					Umeng.Analytics.Event("addstatistical12",hashParm,1);
					Message msg = new Message(5, 0);
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
					
					this.doDestory();
					this.Facade.RemoveMediator("MEDIATOR_BattleFieldMediator");
					SendNotification("SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR");
				}
				else
				{
					gameStatus.TipsType = 2;
					gameStatus.dialogTips = Configration.getString((int)reqtypelevel);
						
					if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}
					else
						SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
				}
				break;
			}
			}
		}
		/// <summary>
		/// Subtype 3 reads a status byte, tears the battle down, then opens the tower screen for
		/// status 0 or the difficulty screen for any other value.
		/// </summary>
		public void processTower(byte[] data)
		{
			
			Debug.LogWarning("processTower");
			dis.setBuffer(data);
			dis.setPosition(1);//skip the head
			byte type = dis.readByte();
			switch(type)
			{
				case 3:
				{
					Debug.LogWarning("MSG_FIGHTINGTOWER_FIGHTCONTINUE");
					gameStatus.BabelStaus = dis.readByte();
					Debug.Log("跳转状态 = " + gameStatus.BabelStaus);
					doDestory();
					this.Facade.RemoveMediator("MEDIATOR_BattleFieldMediator");
					SendNotification("SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR");
					switch(gameStatus.BabelStaus)
					{
						case 0:
							SendNotification("CMD_ChangeScreenCommand", typeof(BabelMediator));
							break;
						default:
							SendNotification("CMD_ChangeScreenCommand", typeof(ChooseFightDifMediator));
							break;
					}
					break ;
				}
			}
		}
	}


}
