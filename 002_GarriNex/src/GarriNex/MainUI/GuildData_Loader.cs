/*
 * Keeps guild data from the server current by running two endless coroutines on one persistent
 * GameObject. Callers ask for a refresh through LoadSandBoxGuild, which bumps a per-type request
 * counter and waits. PollingProcessor scans those counters each frame, sends the matching request
 * through GuildData_Manager when forced or once the delay has passed, waits for a "result" key,
 * and then resets the counter to release the waiters. Member character loads are queued in a
 * dictionary by account key and walked by a second coroutine. Member confirm flags are cached
 * across guild reloads, and guild grades are indexed after permissions load.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using TelteLor.MiniJSON;

namespace GarriNex.MainUI
{
    /// <summary>
    /// Used as one instance reached through the instance property; its fields are shared by both
    /// coroutines and by every caller.
    /// </summary>
    public class GuildData_Loader : MonoBehaviour
    {
        /// <summary>
        /// Seconds of Time.time that must pass after a type's last poll before a request for it
        /// without force is sent.
        /// </summary>
        private const float polling_delay_time = 300f;  // 5 min
        
        //---------------------------------------------------------
        //  polling types definition
        //---------------------------------------------------------
        public enum JobType
        {
            load_userguild = 0,
            load_guild,
            /// <summary>
            /// Alias with the same value as load_guild, so member loads share the guild slot;
            /// load_guild_buff then continues at 2.
            /// </summary>
            load_guild_member = load_guild,
            load_guild_buff,
            load_guild_permission,
            load_request_joinguild,
        }

        /// <summary>
        /// Integer names for the same list indices; polling_guild_member shares 1 with
        /// polling_guild, just as the enum alias does.
        /// </summary>
        public const int polling_userguild  = 0;
        public const int polling_guild      = 1;
        public const int polling_guild_buff = 2;
        public const int polling_guild_member = 1;

        /// <summary>
        /// Account IDs whose members reported confirmed, kept so RestoreGuildmemberConfirmState can
        /// reapply the flag after the guild is loaded again.
        /// </summary>
        private List<string> cash_confirmed_state_accounts = new List<string>();

        //---------------------------------------------------------
        //  Polling att list 
        //---------------------------------------------------------
        private sealed class PollingAtt
        {
            public JobType  polling_type;
            public float    last_polling_time;
            /// <summary>
            /// Number of pending requests. The processor sets it to 0 after the request finishes,
            /// which releases every caller waiting on Loading.
            /// </summary>
            public int      count;
            /// <summary>
            /// Makes the next scan run the job whatever the delay; it is cleared as the job starts.
            /// </summary>
            public bool     need_force;

            public PollingAtt( JobType type ) 
            { 
                polling_type = type;
                last_polling_time = 0;
                need_force = false;
                count = 0;
            }

            /// <summary>
            /// Callers in _LoadSandBoxGuild wait while this is true, so both the count and the
            /// force flag must be cleared for them to finish.
            /// </summary>
            public bool Loading{ get{ return count > 0 || need_force; } }
        }
        /// <summary>
        /// Indexed by (int)JobType, so the entry order must match the enum values 0 to 4.
        /// </summary>
        private PollingAtt[]  polling_job_list = new PollingAtt[] {
            new PollingAtt( JobType.load_userguild ),
            new PollingAtt( JobType.load_guild ),
            new PollingAtt( JobType.load_guild_buff ),
            new PollingAtt( JobType.load_guild_permission ),
            new PollingAtt( JobType.load_request_joinguild ),
        };

        //---------------------------------------------------------
        //  member pc load job list 
        //---------------------------------------------------------
        private sealed class MemberPcLoadJob
        {
            private string _account_id;
            private string _account_type;
            /// <summary>
            /// Starts true; callers of LoadPlayerCharacter wait until it turns false.
            /// </summary>
            private bool _loading = true;
            
            public GarriNex.SandBox.ExternalData.GuildMemberPcData pc_data;

            public MemberPcLoadJob( string account_id, string account_type ) 
            { 
                _account_id = account_id;
                _account_type = account_type;
                _loading = true;
            }

            public string AccountID{ get{ return _account_id; } }
            public string AccountType { get { return _account_type; } }
            /// <summary>
            /// Same "id:type" form as the dictionary key built in _LoadPlayerCharacter.
            /// </summary>
            public string AccountKey{ get { return string.Format("{0}:{1}", _account_id, _account_type); } }

            public bool IsLoading 
            { 
                get{ return _loading; } 
                set{ _loading = value; }
            }
        }
        /// <summary>
        /// Jobs keyed by "account_id:account_type"; a second request for the same key reuses the
        /// existing job.
        /// </summary>
        private Dictionary< string, MemberPcLoadJob >   pc_info_load_dic = new Dictionary< string, MemberPcLoadJob >();

        //---------------------------------------------------------
        //  SandBox datas
        //---------------------------------------------------------
        public static GuildData_Loader _instance = null;
        public static GuildData_Loader instance 
        {
            get{
                // Creates a host GameObject on first access. AddComponent runs Awake, which stores
                // the new component in _instance and starts the coroutines.
                if( _instance == null ){
                    GameObject obj = new GameObject("GuilData_Loader");
                    _instance = obj.AddComponent<GuildData_Loader>();
                }

                return _instance;
            }
        }

        private GarriNex.SandBox.Guild SandBoxGuild { get { return GarriNex.GuildData_Manager.instance.guild; } }
        private GarriNex.SandBox.UserGuild SandBoxUserGuild { get { return GarriNex.GuildData_Manager.instance.userguild; } }
            

        //---------------------------------------------------------
        //  polling core call
        //---------------------------------------------------------
        private void Awake()
        {
            // Keeps the loader and its running coroutines alive across scene loads.
            DontDestroyOnLoad(base.gameObject);
            _instance = this;

            // Started by method name so OnDestroy can stop them with StopCoroutine(string).
            Coroutine pollling = StartCoroutine( "PollingProcessor" );
            Coroutine pc_load  = StartCoroutine( "MemberPcLoadProcessor" );
        }

        private void OnDestroy()
        {
            StopCoroutine( "PollingProcessor" );
            StopCoroutine( "MemberPcLoadProcessor" );
        }

        //---------------------------------------------------------
        //  manual guild confirm
        //---------------------------------------------------------
        public void MakeAllComfirm()
        {
            // Marks every member confirmed in the guild data, then snapshots which accounts now
            // report confirmed.
            SandBoxGuild.MakeAllConfirmed();

            // Cleared before the null check, so a guild without a member list leaves the cache
            // empty.
            cash_confirmed_state_accounts.Clear();

            List< SandBox.GuildMember > members;
            int result = SandBoxGuild.GetGuildMembers(out members);
            if (members != null) {
            }
            else {
                return;
            }

            if (members.Count > 0)
            {

                foreach( SandBox.GuildMember m in members ) if( m.confirmed )
                    cash_confirmed_state_accounts.Add( m.account_id );
            }
        }

        public void RestoreGuildmemberConfirmState()
        {
            List< SandBox.GuildMember > members;
            int result = SandBoxGuild.GetGuildMembers(out members);

            if (members != null && members.Count > 0)
            {

                foreach( SandBox.GuildMember m in members )
                {
                    // Reapplies the cached flag to members that were confirmed before the reload;
                    // cached accounts not in the new list are skipped.
                    if( cash_confirmed_state_accounts.Contains( m.account_id ) )
                        m.SetConfirm();
                }
            }

            // Rebuilds the cache from the current flags, so accounts no longer listed drop out and
            // members already confirmed in the loaded data are added.
            cash_confirmed_state_accounts.Clear();
            if (members == null)
                return;

            foreach( SandBox.GuildMember m in members ) if( m.confirmed )
                cash_confirmed_state_accounts.Add( m.account_id );
        }

        //---------------------------------------------------------
        //  polling commands
        //---------------------------------------------------------
        public void SetPollingUpdated( JobType polling_type )
        {
            // Stamping the time pushes the next poll of this type without force back by the full
            // delay; stamped at 1000, it runs only once Time.time passes 1300.
            polling_job_list[ (int)polling_type ].last_polling_time = Time.time;
        }
        public Coroutine LoadSandBoxGuild( JobType polling_type, bool force )
        {
            // Callers can yield on the returned Coroutine to wait until PollingProcessor has
            // served the request.
            return StartCoroutine( _LoadSandBoxGuild( polling_type, force ) );
        }

        private IEnumerator _LoadSandBoxGuild( JobType polling_type, bool force )
        {
            while( polling_job_list == null ){
                yield return new WaitForEndOfFrame();
                Debug.LogError( "wait polling att initialize!" );
            }

            // Several callers may add to the same counter, and one server request serves them all.
            polling_job_list[ (int)polling_type ].count++;
            if( force )
                polling_job_list[ (int)polling_type ].need_force = force;

            // Ends only after PollingProcessor sets count to 0 and need_force to false for this
            // type.
            while( polling_job_list[ (int)polling_type ].Loading )
                yield return new WaitForEndOfFrame();
        }

        //---------------------------------------------------------
        //  polling core processor
        //---------------------------------------------------------
        private IEnumerator PollingProcessor()
        {
            JsonDic result = new JsonDic();

            while( true )
            {
                PollingAtt[] list = polling_job_list;
                for( int i = 0; i < list.Length; i++ )
                {
                    PollingAtt att = list[i];
                    // Types nobody has requested are skipped.
                    if( (att.need_force == false) && (att.count <= 0) )
                        continue;

                    // A request without force waits for the delay. With last_polling_time at 0 and
                    // Time.time at 120, 0 + 300 < 120 is false, so the job stays pending until
                    // Time.time passes 300.
                    if( att.need_force || ( att.last_polling_time + polling_delay_time ) < Time.time )
                    {
                        att.last_polling_time = Time.time;
                        // Cleared before the request starts, so a forced call that arrives while
                        // the request runs sets the flag again and causes another run on a later
                        // scan.
                        att.need_force = false;
                        
                        result.Clear();
                        
                        switch( att.polling_type )
                        {
                        default:
                            result.Add( "result", "Invalid Guild Polling Type" );
                            break;

                        case JobType.load_userguild:
                            // ReqGetUserGuild returns the dictionary that is filled in later; the
                            // loop below checks it each frame until a "result" key appears.
                            result = GarriNex.GuildData_Manager.instance.ReqGetUserGuild();
                            yield return new WaitForEndOfFrame();
                            // The server answers on a later frame.
                            while( result.ContainsKey( "result" ) == false ) yield return null;

                            // When the user guild state is 0, guild data that still holds a
                            // nonzero uid is cleared.
                            if( SandBoxUserGuild.myState == 0 )
                            {
                                if( SandBoxGuild.guild_uid != 0 )
                                    SandBoxGuild.ClearAll();
                            }
                            break;

                        case JobType.load_guild:
                            List<string>    members_account_id = null;
                            result = GarriNex.GuildData_Manager.instance.ReqGetGuild( out members_account_id );
                            while( result.ContainsKey( "result" ) == false ) yield return null;

                            // Reapplies cached confirm flags to the freshly loaded members and
                            // refreshes the cache.
                            RestoreGuildmemberConfirmState();
                            yield return new WaitForEndOfFrame();

                            if( SandBoxUserGuild.myState != 0 )
                            {
                                // 갱신한 마스터정보로 소속 길드 UID 업데이트 한다.
                                if( SandBoxGuild.guild_uid == 0 )
                                    SandBoxUserGuild.SetGuildUID();
                            }
                            break;

                        case JobType.load_guild_buff:
                            result = GarriNex.GuildData_Manager.instance.ReqGetGuildBuff( SandBoxGuild );
                            yield return new WaitForEndOfFrame();
                            while( result.ContainsKey( "result" ) == false ) yield return null;
                            break;

                        case JobType.load_guild_permission:
                            result = GarriNex.GuildData_Manager.instance.ReqGetGuildPermission( SandBoxGuild );
                            while( result.ContainsKey( "result" ) == false ) yield return null;
                            // The grade lookup is rebuilt only after permissions arrive, so
                            // GetGradeName and GetGradePermission reflect the last completed load.
                            BuildGuildGradeInfo();
                            break;

                        case JobType.load_request_joinguild:
                            result = GarriNex.GuildData_Manager.instance.ReqGetInvitedGuild( InvitedGuild );
                            while( result.ContainsKey( "result" ) == false ) yield return null;
                            // Lets readers of InvitedGuild tell that a new load has finished by
                            // comparing against the revision they last saw.
                            revision_invite_req++;
                            break;
                        }

                        // Resetting the count only after the request also covers requests that
                        // arrived while it ran, and releases all their waiters.
                        att.count = 0;
                    }
                }

                yield return new WaitForEndOfFrame();
            }
        }



        //---------------------------------------------------------
        //  member pc load processor
        //---------------------------------------------------------
        public Coroutine LoadPlayerCharacter( string account_id, string account_type )
        {
            // Callers yield on the returned Coroutine; it ends at once for accounts already in the
            // guild's member list.
            return StartCoroutine( _LoadPlayerCharacter( account_id, account_type ) );
        }
        private IEnumerator _LoadPlayerCharacter( string account_id, string account_type )
        {
            // Same key form as MemberPcLoadJob.AccountKey, used both for the member lookup and for
            // the job dictionary.
            string key = string.Format("{0}:{1}", account_id, account_type);
            SandBox.GuildMember member = GuildData_Manager.instance.guild.GetGuildMemberByID( key );
            if( member != null ){
                yield break;
            }

            MemberPcLoadJob job = null;
            // Reuses a pending job, so concurrent requests for one account share it.
            if( pc_info_load_dic.TryGetValue( key, out job ) == false )
            {
                job = new MemberPcLoadJob( account_id, account_type );
                pc_info_load_dic.Add( key, job );
            }
            while( job.IsLoading )
                yield return new WaitForEndOfFrame();
        }


        private IEnumerator MemberPcLoadProcessor()
        {
            JsonDic result = new JsonDic();

            while( true )
            {
                // Iterates a copy of the values because new jobs can be added to the dictionary
                // while this loop is suspended on a yield; it spends one frame per queued job.
                foreach( MemberPcLoadJob job in new List<MemberPcLoadJob>( pc_info_load_dic.Values ) )
                    yield return new WaitForEndOfFrame();

                // Without this yield an empty queue would loop forever inside one frame and freeze
                // the game.
                yield return new WaitForEndOfFrame();
            }
        }

        //---------------------------------------------------------
        //  guilds that invited the user
        //---------------------------------------------------------
        public List< SandBox.Guild > InvitedGuild = new List< SandBox.Guild >();
        /// <summary>
        /// Goes up each time the invitations are loaded.
        /// </summary>
        public int revision_invite_req = 0;

        //---------------------------------------------------------
        //  guild grades
        //---------------------------------------------------------
        private Dictionary< int, SandBox.GuildPermission > grade_info = new Dictionary< int, SandBox.GuildPermission >();

        public int GetMyGrade()
        {
            // Read straight from the user guild data, not from grade_info.
            return SandBoxUserGuild.grade;
        }

        /// <summary>
        /// Rebuilds the grade lookup from the guild's loaded grades.
        /// </summary>
        public void BuildGuildGradeInfo()
        {
            grade_info.Clear();
            // If a grade appears twice, the last entry wins.
            foreach( SandBox.GuildPermission p in SandBoxGuild.permissions )
                grade_info[ p.Grade ] = p;
        }

        public string GetGradeName( int grade )
        {
            SandBox.GuildPermission p;
            // Unknown grades, including any asked for before permissions load, give an empty
            // string.
            return grade_info.TryGetValue( grade, out p ) ? p.Name : string.Empty;
        }

        public long GetGradePermission( int grade )
        {
            SandBox.GuildPermission p;
            // Unknown grades give 0.
            return grade_info.TryGetValue( grade, out p ) ? p.Permission : 0;
        }
    }
}
