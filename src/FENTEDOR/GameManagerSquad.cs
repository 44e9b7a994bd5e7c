using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace FENTEDOR{

    public class GameManagerSquad : MonoBehaviour {

        public static GameManagerSquad s;    // singleton
        [System.NonSerialized] public GameSettingsMech settings;
        
        public GameMode gameMode;
        public GameTitle gameTitle = GameTitle.MechSquad;
        public enum GameTitle { SytaLor, MechSquad, Prototype, BlackMarket }
        public delegate void TurnChanger();
        
        [Header("Squad Mode")]
        public Transform clientSquadContainer;
        [NonSerialized, Space( 20 )] 
        public List<Mech> clientMechs = new List<Mech>();
        
        [Header("Single Mode")]
        public Mech singleClientMech;
        [NonSerialized] public bool isClientSquadTurn = true;
        
        [Header("Health Drop")]
        public GameObject healthDropPrefab;
        public float healthDropHeight = 100;
        
        private int targetFrameRate = 60;

        public float worldScaleCoef = 1;
        public string concludeMissionSceneName = "MissionConcluded";
        public TeamName spTeamName = TeamName.Blue;

        [NonSerialized] public Mech activeTurnMech;
        [NonSerialized] public int numClientMechsPlayedThisSquadTurn;
        [NonSerialized] public int roundNum;
        [NonSerialized] public bool gameisRunning;
        [NonSerialized] public Camera cam;

        public bool isMouseHoveringAnySelectable {
            get {
                foreach( PlayerEntity botPlayerEntity in BotManager.s.bots ) {
                    Mech botMech = botPlayerEntity as Mech;
                    if( botMech.mechControl.isHovering ){
                        return true;
                    }
                }
                foreach( Mech clientMech in clientMechs ) {
                    if( clientMech.mechControl.isHovering ) {
                        return true;
                    }
                }
                return false;
            }
        }

        // Unity Events
        public UnityEvent OnClientInited = new UnityEvent();
        public UnityEvent OnGameStarted = new UnityEvent();
        public UnityEvent OnClientDeath = new UnityEvent();
        public UnityEvent OnClientStartedSquadTurn = new UnityEvent();
        public UnityEvent OnClientFinishedSquadTurn = new UnityEvent();
        public UnityEvent OnClientSelectedNewEntity = new UnityEvent();
        public UnityEvent OnClientSelectedNewTarget = new UnityEvent();
        public UnityEvent OnClientPositionChanged = new UnityEvent();

        void Awake() {
            s = this;
            cam = Camera.main;

            settings = GameData.s.settings as GameSettingsMech;

            Application.targetFrameRate = targetFrameRate;
        }


        void Start() {
            Game.s.client = new Player();
            Game.s.client.init( PlayerType.Client, spTeamName );

            OnClientInited.Invoke();

            if( gameMode == GameMode.Single ) {
                OnClientDeath.AddListener(() => missionFailed());
            }

            if( gameMode == GameMode.Squad && clientSquadContainer ) {
                foreach( Transform child in clientSquadContainer ) {
                    if( child.gameObject.activeSelf ) {
                        Mech mech = child.GetComponent<Mech>();
                        mech.assignOwner( Game.s.client );
                        clientMechs.Add( mech );
                    }
                }
            } else if ( gameMode == GameMode.Single && singleClientMech ) {
                clientMechs = new List<Mech>() { s.singleClientMech };
                clientMechs[0].assignOwner( Game.s.client );    
            }

            if( gameTitle != GameTitle.SytaLor ) {
                BotManager.s.OnBotsFinishedTurn.AddListener( clientStartSquadTurn );
                BotManager.s.OnBotDied.AddListener( checkIfClientMissionSucceeded );
            }
            
            if( CanvasMech.s ) {
                CanvasMech.s.OnClientDefendBtnClicked.AddListener( handleClientDefendAction );
                CanvasMech.s.OnClientCrouchBtnClicked.AddListener( handleClientCrouchAction );
                CanvasMech.s.OnClientHealthDropBtnClicked.AddListener( handleClientHealthDropBtnClicked );
                CanvasMech.s.OnClientMoveBtnClicked.AddListener( handleClientMoveBtnClicked );
            }

            StartCoroutine( startGame() );
        }


        IEnumerator startGame() {
            gameisRunning = true;
            yield return null;
            OnGameStarted.Invoke();
            clientStartSquadTurn();
        }
 
        
        public void quitGame() {
            print( "quitGame" );
            #if !UNITY_WEBGL
                Application.Quit();
            #endif
        }


        public void lobbyBtnPressed() {
            SceneManager.LoadScene( 0 );
        }


        private void reloadLevel( float delay = 0 ) {
            if( delay > 0 ) {
                StartCoroutine( reloadLevelDelayed( delay ) );
            } else {
                SceneManager.LoadScene( SceneManager.GetActiveScene().buildIndex );
            }
        }


        private IEnumerator reloadLevelDelayed( float delay ) {
            yield return new WaitForSeconds( delay );
            reloadLevel();
        }


        public void clientFinishSquadTurnWhenReady() {
            StartCoroutine( playerFinishSquadTurnWhenReady( new TurnChanger( () => {
                OnClientFinishedSquadTurn.Invoke(); // need to let listeners know when we're done
            } ) ) );
        }


        public IEnumerator playerFinishSquadTurnWhenReady( TurnChanger finishTurnChanger ) {
            while( changeTurnLocked() ) {  
                yield return new WaitForSeconds( 0.25f );
            }
            if( activeTurnMech ) {
                activeTurnMech.unSelect();
                activeTurnMech.mechControl?.cleanUIObjs();
            }
            finishTurnChanger();
            isClientSquadTurn = false;
        }


        void clientStartSquadTurn() {
            if( gameTitle == GameTitle.SytaLor ) {
                return;
            }

            isClientSquadTurn = true;
            numClientMechsPlayedThisSquadTurn = 0;

            if( countLivingClientEntities() == 0 ) {
                missionFailed();
                return;
            }
           
            roundNum++;
           
            if( CanvasMech.s.curClientMech ) {
                CanvasMech.s.activeTurnPanel.SetActive( true );
            }

            // start a new turn for all owned mechs
            foreach( Mech mech in clientMechs ) {
                if( mech.gameObject.activeInHierarchy && mech.isAlive ) {
                    mech.startNewTurn();
                }
            }

            // auto switch to first controllable mech
            clientSelectNextControllableMech();

            OnClientStartedSquadTurn.Invoke();
        }
        
        
        void handleClientDefendAction() {
            activeTurnMech.defendThisTurn();
            clientSelectNextControllableMech();
        }


        void handleClientCrouchAction() {
            activeTurnMech.toggleCrouchAction();
            CanvasMech.s.updateCrouchBtn();
        }


        void handleClientHealthDropBtnClicked() {
            activeTurnMech.callHealthDrop();
            AimSelector.s.startClientAimingMode( null, SpawnHealthDrop );
        }


        void SpawnHealthDrop( Vector3 aimPos ) {
            Instantiate( healthDropPrefab, aimPos + Vector3.up * healthDropHeight, Quaternion.identity );
        }


        void handleClientMoveBtnClicked() {
            activeTurnMech.mechControl.moveBtnClicked = true;
        }


        public void handleClientSelectedNewMech( Mech mech ) {
            numClientMechsPlayedThisSquadTurn++;    // increment whenever the player has controlled a new bot
            CanvasMech.s.clientSelectNewMech( mech );
            OnClientSelectedNewEntity.Invoke();
        }


        public void clientSelectedNewTarget( PlayerEntity newTarget ) {
            OnClientSelectedNewTarget.Invoke();
        }


        public void clientSelectNextControllableMech() {
            // first, get how many mechs the player can control (basically if they're on, alive, and idle)
            int num = countControllableClientEntities();

            // if they have no controllable mechs or they've controlled them all, finish their turn
            if( num == 0 || numClientMechsPlayedThisSquadTurn >= num ) {
                clientFinishSquadTurnWhenReady();
                return;
            }

            // if they're controlling a bot, but have any left, finish turn for that one bot again
            if( activeTurnMech && activeTurnMech.player != null && activeTurnMech.player.isClient ) {
                activeTurnMech.finishTurn();
            }

            // get the next available mech in our squad that has a shot
            Mech nextMech = getNextControllableClientMech( activeTurnMech );

            nextMech.OnDeath.RemoveListener( checkIfClientMissionFailed );  // only add listener once
            nextMech.OnDeath.AddListener( checkIfClientMissionFailed );

            nextMech.ownerSelect();
            CanvasMech.s.defendBtn.gameObject.SetActive( nextMech.canDefendThisTurn );
            CanvasMech.s.updateCrouchBtn();
            CanvasMech.s.updateHealthDropBtn();
        }


        public void mechOverheated( Mech mech ) {
            print( "mechOverheated: " + mech );

            if( mech.hasPlayer && mech.player.isClient && activeTurnMech == mech ) {
                print( "clientSelectNextControllableMech" );
                // Its turn no longer counts among the controllable mechs' turns played.
                numClientMechsPlayedThisSquadTurn--;
                clientSelectNextControllableMech();
            }
        }


        void checkIfClientMissionFailed() {
            if( countLivingClientEntities() == 0 ) {
                missionFailed();
            }
        }


        void checkIfClientMissionSucceeded() {
            if( countLivingEnemies() == 0 ) {
                StartCoroutine( missionSucceeded() );
            }
        }


        void missionFailed() {
            print( "Mission Failed!" );
            if( gameTitle == GameTitle.SytaLor ) {
                SytaLorManager.s.MissionFailed();
            } else {
                reloadLevel(2);
            }
        }


        IEnumerator missionSucceeded() {
            print( "Mission Succeeded!" );

            if( concludeMissionSceneName.Length > 0 ) {
                yield return new WaitForSeconds( 2f );
                SceneManager.LoadScene( concludeMissionSceneName );
            }
        }


        bool changeTurnLocked() {
            return FindObjectsOfType<LockTurnWhileAlive>().Length > 0;
        }

        
        Mech getNextControllableClientMech( Mech curMech ) {
            int searchIndex = 0;
            if( curMech ) {
                searchIndex = clientMechs.IndexOf( curMech ) + 1;   // start searching the for the next listed mech in the squad
            }
            
            for( int i=0; i<clientMechs.Count; i++ ) {
                if( searchIndex >= clientMechs.Count ) {  // to endlessly loop thru array, reset it to 0
                    searchIndex = 0;
                }
                if( clientMechs[searchIndex].isControllable() ) {
                    return clientMechs[searchIndex];
                }
                searchIndex++;
            }
            return null;
        }


        int countControllableClientEntities() {
            int count = 0;
            
            foreach( Mech mech in clientMechs ) {
                if( mech.isControllable() ) {
                    count++;
                }
            }
            return count;
        }


        int countLivingClientEntities() {
            int count = 0;
            
            foreach( Mech mech in clientMechs ) {
                if( mech.isAlive ) {
                    count++;
                }
            }
            return count;
        }


        int countLivingEnemies() {
            int count = 0;
            
            foreach( PlayerEntity pe in BotManager.s.bots ) {
                if( pe.isAlive ) {
                    count++;
                }    
            }
            return count;
        }


        public Mech getClosestMechThreatTo( Mech mech ) {
            return getClosestMechTo( mech, true, false );  // only search for mechs who are not on the same team
        }

        // returns first closest found, doesn't handle ties
        public Mech getClosestMechTo( Mech mech, bool excludeFriendly = false, bool includeShielded = true ) {
            return getClosestMech( mech.tf.position, mech, excludeFriendly ? mech.ownerPlayer.teamName : TeamName.None, includeShielded );
        }
        
        
        public Mech getClosestMechTo( Mech mech, out float closestDist, bool excludeFriendly = false, bool includeShielded = true ) {
            closestDist = 0;
            if( mech == null ) {
                return null;
            }
            Mech closestMech = getClosestMech( mech.tf.position, mech, excludeFriendly ? mech.ownerPlayer.teamName : TeamName.None, includeShielded );
            if( closestMech ) {
               closestDist = Vector3.Distance( mech.tf.position, closestMech.tf.position );
            }
            return closestMech;
        }
        
        
        public Mech getClosestMech( Vector3 pos, Mech excludeMech = null, TeamName excludeTeam = TeamName.None, bool includeShielded = true ) {
            float closestDist = Mathf.Infinity;
            Mech closestMech = null;
            foreach( Mech mech in getAllMechs( excludeMech, excludeTeam, false, includeShielded ) ) {
               float dist = Vector3.Distance( pos, mech.tf.position );
               if( dist < closestDist ) {
                  closestMech = mech;
                  closestDist = dist;
               }
            }
            return closestMech;
        }


        public List<Mech> getAllMechsWithin( float dist, Vector3 pos, Mech exclude = null, TeamName excludeTeam = TeamName.None, bool includeDead = false, bool includeShielded = true ) {
            List<Mech> mechsInRange = new List<Mech>();
            List<Mech> allActiveMechs = getAllMechs( exclude, excludeTeam, includeDead, includeShielded );
            foreach( Mech mech in allActiveMechs ) {
                if( Vector3.Distance( pos, mech.tf.position ) <= dist ) {
                    mechsInRange.Add( mech );
                }
            }
            return mechsInRange;
        }


        public List<Mech> getAllMechs( Mech exclude = null, TeamName excludeTeam = TeamName.None, bool includeDead = false, bool includeShielded = true ) {
            if( exclude == null && excludeTeam == TeamName.None && includeDead && includeShielded ) {
                return Mech.mechs;
            }

            List<Mech> mechsExceptSupplied = new List<Mech>();
            foreach( Mech mech in Mech.mechs ) {
                if( !mech.isShielded || includeShielded ) {
                    if( mech.isAlive || includeDead ) {
                        if( exclude == null || mech != exclude ) {
                            if( excludeTeam == TeamName.None || mech.ownerPlayer.teamName != excludeTeam ) {
                                mechsExceptSupplied.Add( mech );
                            }
                        }
                    }
                }
            }
            return mechsExceptSupplied;
        }


        public void disableAllNavAgents() {
            foreach( Mech mech in Mech.mechs ) {
                mech.enableNavAgent( false );
            }
        }


        void OnDisable() {
            print( "GameManager:OnDisable" );
        }

    }
}
