/*
 * Holds every Campaign in one ArrayList and saves the whole list to fileName through
 * BinarySerializer. The int indexer setter and Add save right after each change. Deserialize loads
 * the file, falls back to an empty collection if loading fails, records fileName, and fills in a
 * missing TrackID or TrackLinkCalls on older messages. Init runs over the loaded data to settle
 * messages left in the Sending state. DeleteTrashDirectories removes message folders whose numeric
 * names match no message ID. The OnUsed methods report whether a recipient source or script name
 * is referenced by any message.
 */
using Common;
using System;
using System.Collections;
using System.IO;
using System.Security.Permissions;

namespace Mailer
{
    /// <summary>
    /// Summary description for Campaigns.
    /// </summary>
    [Serializable()]
    public class Campaigns : ArrayList
    {
        /// <summary>
        /// Target path for Serialize. Deserialize sets it, but a collection made with new
        /// Campaigns() has none until it is assigned.
        /// </summary>
        public string fileName;

        public new Campaign this[int i]
        {
            get{ return (Campaign)base[i]; }
            set 
            {
                // Every assignment by index writes the whole file at once.
                base[i] = value;

                //save
                Serialize();
            }            
        }

        public Campaign this[string name]
        {
            get
            {
                for(int i=0;i<this.Count;i++)
                    if( this[i].Name == name)
                        return this[i];
                return null;
            }

            set
            {
                // Goes through the int indexer, so each matching campaign is replaced and the file
                // is saved once per match. No match means no save.
                for(int i=0;i<this.Count;i++)
                    if( ((Campaign)this[i]).Name == name)
                        this[i] = value; 
                
            }
        }

        
        public void Add(Campaign campaign)
        {
            base.Add(campaign);

            //save
            Serialize();
        }

        #region serialization
        public void Serialize()
        {                        
            // Writes the whole list, including every campaign's message ID list, to fileName.
            BinarySerializer.Serialize(fileName, this);
        }

        public static Campaigns Deserialize(string fileName)
        {
            Campaigns res=null;
            
            try
            {			    
                res = (Campaigns)BinarySerializer.Deserialize(fileName);
            }
            catch(Exception ex)
            {
                // A missing or corrupt file is reported, and loading then continues with an empty
                // collection.
                ExMgr.Error(ex);
            }
            
            if(res==null)
                res = new Campaigns();

            res.fileName = fileName;

            //1.5 beta13 sistemo ID (messago global) null nei dati vecchi
            bool save=false;            
            // The save flag is never reset. Once one message is repaired, that message and every
            // message after it, across all campaigns, are written back with msg.Serialize(). The
            // collection file itself is not rewritten here.
            for(int i=0;i<res.Count;i++)
            {                
                for(int j = 0; j < res[i].Messages.Count; j++)
                {
                    CampaignMessage msg = res[i].Messages[j];
                    
                    if(msg.TrackID == 0)
                    {
                        // Gives an old message the next value of LastMessageID, so with the
                        // counter at 12 it gets TrackID 13.
                        msg.TrackID = ++(m.TrackProxy.LastMessageID);
                        save = true;
                    }

                    if(msg.TrackLinkCalls==null)
                    {
                        // Built from the campaign's and the message's TrackIDs. This relies on
                        // msg.Campaign having been set when the messages were loaded, and on
                        // TrackID having just been filled in above.
                        msg.TrackLinkCalls = new TrackLinkCalls(msg.Campaign.TrackID,msg.TrackID);
                        save = true;
                    }

                    if(save)
                        msg.Serialize();

                } //for messages
                                
            } //for campaigns

                                                    
            return res;
        }

        /// <summary>
        /// If MessageSendingState == Sending(for interrupted message) 
        /// set State = Stopped
        /// </summary>
        public void Init()
        {            
            // Only changes state in memory and saves nothing, so the new states are written only
            // when something later serializes the messages.
            for(int i = 0; i < Count; i++)
            {                
                for(int j=0;j < this[i].Messages.Count;j++)
                {
                    CampaignMessage msg = this[i].Messages[j];
                    if(msg.State == CampaignMessageState.Sending)
                    {
                        // A message that was sending when the program stopped becomes Sent if it
                        // was scheduled and Stopped otherwise.
                        if(msg.SendType == MessageSendType.Scheduled)
                            msg.State = CampaignMessageState.Sent;
                        else
                            msg.State = CampaignMessageState.Stopped;
                    }
                }
            }
        }

        /// <summary>
        /// Delete from filesystem directories of deleted messages 
        /// because usually imageManager.DeleteDirectory fails
        /// </summary>
        public void DeleteTrashDirectories()
        {            
            try
            {
                // Each subfolder of Folders.Messages is expected to be named after a message ID.
                DirectoryInfo di         = new DirectoryInfo(Folders.Messages);
                DirectoryInfo[] diMsgIDs = di.GetDirectories();                

                for(int i = 0 ; i < diMsgIDs.Length; i++)
                {
                    try
                    {
                        bool isValid = false;
                        // The folder is kept only if some message in some campaign has an ID equal
                        // to its name. With no campaigns at all, every folder is deleted.
                        for(int j = 0; j < Count; j++)
                        {
                            if(!isValid)                            
                                for(int k=0;k < this[j].Messages.Count; k++)
                                {
                                    try
                                    {
                                        // A non-numeric folder name makes Convert throw once for
                                        // every message checked. Each throw is reported, isValid
                                        // stays false, and the folder is then deleted.
                                        int msgID = Convert.ToInt32(diMsgIDs[i].Name);
                                        if(this[j].Messages[k].ID == msgID)
                                        {                                        
                                            isValid = true;
                                            // Breaks out of the message loop only. The remaining
                                            // campaigns are skipped by the !isValid check above.
                                            break;
                                        }
                                    }
                                    catch(Exception ex)
                                    {
                                        ExMgr.Alert(ex);
                                    }
                                }
                        }

                        if(!isValid)
                            Directory.Delete(diMsgIDs[i].FullName,true);

                    }
                    catch(Exception ex)
                    {
                        // A failure on one folder, such as a failed delete, is reported and the
                        // loop moves on to the next folder.
                        ExMgr.Alert(ex);
                    }
                
                } //for

            }
            catch(Exception ex)
            {
                // Catches failures before the loop, such as a missing Folders.Messages directory.
                ExMgr.Alert(ex);
            }
        }
        #endregion

        public bool OnUsedRecipientSource(string name)
        {
            // Returns true at the first message in any campaign whose recipient source has this
            // name.
            for(int i = 0; i < Count; i++)
            {
                for(int j = 0; j < this[i].Messages.Count; j++)
                {
                    if(this[i].Messages[j].RecipientsSource.Name == name)
                        return true;
                }
            }

            return false;
        }

        public bool OnUsedScript(string name)
        {
            // Goes through every script call of every message and returns true at the first name
            // match, or false after a full pass.
            for(int i = 0; i < Count; i++)
            {
                for(int j = 0; j < this[i].Messages.Count; j++)
                {
                    for(int k = 0; k < this[i].Messages[j].ScriptCalls.Count; k++)
                    {
                        if(this[i].Messages[j].ScriptCalls[k].Name == name)
                            return true;
                    }
                }
            }

            return false;
        }

    } //classe
}
