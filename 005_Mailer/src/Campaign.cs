/*
 * Models a mail campaign and the ordered messages that belong to it. Campaign takes its TrackID
 * from the shared counter m.TrackProxy.LastCampaingID. CampaignMessages keeps two parallel lists:
 * items holds message IDs and is serialized, and campaignMessages holds the message objects and is
 * not. On deserialization the objects are rebuilt by loading each ID's own Message.bin file. Add
 * and Remove keep both lists aligned at the same index and then call m.Campaigns.Serialize(), so
 * the whole collection is saved after each change.
 */
using Common;
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Mailer
{		
	/// <summary>
	/// Summary description for Campaign.
	/// </summary>
    [Serializable()]
    public class Campaign : ISerializable
    {
        public string           Name;
        public int              TrackID;
        public string           Description;        
        public CampaignMessages Messages;
        
        public Campaign() 
        { 
            Messages    = new CampaignMessages(this);
            // Pre-increments the counter and keeps the new value, so with LastCampaingID at 4 this
            // campaign gets TrackID 5 and the counter is left at 5.
            TrackID     = ++(m.TrackProxy.LastCampaingID);
        }
        
        /// <summary>
        /// Chaining to this() creates Messages and assigns TrackID before Name and Description are
        /// set.
        /// </summary>
        public Campaign(string Name, string Description) : this()                
        {
            this.Name = Name;
            this.Description = Description;                             
        }

        #region Serialization
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)] 
        private Campaign(SerializationInfo info, StreamingContext context) 
        {
            SerialHelper.SetObjectData(this,info,context);

            // A restored TrackID of 0 gets a fresh number from the same counter as a new campaign,
            // and any nonzero value is kept.
            if(this.TrackID == 0)
                TrackID = ++(m.TrackProxy.LastCampaingID);
      
        }

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) 
        {
            SerialHelper.GetObjectData(this,info,context);
        }
        #endregion

    } //class

    #region CampaignMessages
    /// <summary>
    /// Summary description for Messages.
    /// </summary>
    [Serializable()]
    public class CampaignMessages : ISerializable
    {
        /// <summary>
        /// Back-reference written into every message when it is added, set by index or loaded.
        /// </summary>
        Campaign Campaign;

        public CampaignMessage this[int i]
        {
            get{ return (CampaignMessage)campaignMessages[i]; }
            // Writes the ID into items and the object into campaignMessages at the same index so
            // the two lists stay parallel. Unlike Add, this does not save the collection.
            set{ value.Campaign = Campaign; items[i] = value.ID; campaignMessages[i] = value; }
        }

        public CampaignMessage this[string key]
        {
            // Matches by the message's Subject and returns the first match, or null when none
            // matches or the collection is empty.
            get
            {
                for(int i=0;i<items.Count;i++)
                    if(this[i].Message.Subject == key  )
                        return this[i];
                return null;
            }
            // Replaces every message whose Subject equals key, and does nothing if none matches.
            set
            {
                for(int i=0;i<items.Count;i++)
                    if(this[i].Message.Subject == key  )
                        this[i] = value;
            }
        }
        
        /// <summary>
        /// Holds only message IDs, each unboxed with an (int) cast on load, at the same positions
        /// as the objects in campaignMessages.
        /// </summary>
        ArrayList items         = new ArrayList();          
        [NonSerialized()] 
        ArrayList campaignMessages = new ArrayList();

        public int Count
        {
            get{ return items.Count;}
        }

        public CampaignMessages(Campaign parentCampaign)
        {
            this.Campaign		= parentCampaign;            
        }

        /// <summary>
        /// Add and serialize
        /// </summary>
        /// <param name="campaignMessage"></param>
        public int Add(CampaignMessage campaignMessage)
        {
            campaignMessage.Campaign = Campaign;

            // Both lists are appended together, so the index ArrayList.Add returns for items is
            // also the object's index in campaignMessages.
            int i = items.Add(campaignMessage.ID);
            campaignMessages.Add(campaignMessage);
                        
            // Saves the whole collection, not just this campaign, right after the in-memory add.
            m.Campaigns.Serialize(); //serialize Campaign
            
            return i;
        }

        public void Remove(CampaignMessage msg)
        {
            // Looks the object up in campaignMessages and removes the same index from items, which
            // keeps the lists aligned.
            int i = campaignMessages.IndexOf(msg);
            if(i>=0)
            {
                items.RemoveAt(i);
                campaignMessages.RemoveAt(i);
                m.Campaigns.Serialize();
            }
            else
            {
                // A message that is not in the collection only shows an error dialog, and nothing
                // is saved.
                Dialogs.Error("Error on delete");
            }
        }

        public int  IndexOf(CampaignMessage msg) { return campaignMessages.IndexOf(msg); }

        public CampaignMessage GetMessageByTrackID(int trackMsgID)
        {
            // Linear scan that returns the first message with a matching TrackID, or null.
            for(int i = 0; i < items.Count; i++)
                if(this[i].TrackID == trackMsgID)
                    return this[i];            

            return null;            
        }
        #region Serialization
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
        private CampaignMessages(SerializationInfo info, StreamingContext context) 
        {
            SerialHelper.SetObjectData(this,info,context);

            // Starts the object list empty so that each loaded message lands at the same index as
            // its ID in items.
            campaignMessages = new ArrayList();
            
            for(int i=0;i<items.Count;i++)
            {
                // Builds the per-message path from the stored ID, e.g. ID 7 gives Messages
                // folder\7\Message.bin.
                string fileName = System.IO.Path.Combine(Folders.Messages, ((int)items[i]).ToString(), "Message.bin");
                // Loads each message from its own file, so a missing or unreadable file for any ID
                // stops the whole campaign from loading.
                CampaignMessage m = CampaignMessage.Deserialize(fileName);
                m.Campaign = Campaign;
                campaignMessages.Add(m);
            }
        }

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) 
        {
            SerialHelper.GetObjectData(this,info,context);
        }
        #endregion
    
    } //class
    #endregion
}
