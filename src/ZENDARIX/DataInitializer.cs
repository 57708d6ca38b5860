using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZENDARIX.Logic;

namespace ZENDARIX
{ 
    public class DataInitializer
    {   
        /// <summary>
        /// Reuses the existing dictionary by clearing it, so code holding a reference to it sees
        /// the reloaded contents.
        /// </summary>
        public void InitializeAttributeDictionary()
        {                    
            //check if current database is initialized
            if(Attribute.allAttributes != null){                
                //clear it for immediate reset
                Attribute.allAttributes.Clear();
            } else {
                //initialize it if it hasn't been before
                Attribute.allAttributes = new Dictionary<string, Attribute>();
            }
            //paths are relative "Resources/"
            //load all attributes
            Attribute[] attrArray = Resources.LoadAll<Attribute>("ScriptableObjects/Logic/Attributes");
            //loop over the attributes, if exists add to db
            foreach(Attribute attr in attrArray)
            {
                if(attr != null)
                {
                    // Keys are asset names, which must match the strings used in Attribute
                    // lookups; two assets with one name make Add throw.
                    Attribute.allAttributes.Add(attr.name, attr);
                }
            }
        }

        public void InitializeCardNameDatabase()
        {                    
            //check if current database is initialized
            if(CardAsset.CardNameDatabase != null){                
                //clear it for immediate reset
                CardAsset.CardNameDatabase.Clear();
            } else {
                //initialize it if it hasn't been before
                CardAsset.CardNameDatabase = new Dictionary<string, CardAsset>();
            }
            //paths are relative "Resources/"
            //load all assets from 
            CardAsset[] allAssetsToAdd = Resources.LoadAll<CardAsset>("ScriptableObjects/Logic/Card/CardAssets");
            //loop over the assets, if exists add to db
            foreach(CardAsset asset in allAssetsToAdd)
            {
                if(asset != null)
                {
                    // Add throws on a repeated name, stopping the load with the remaining assets
                    // unadded.
                    CardAsset.CardNameDatabase.Add(asset.name, asset);
                }
            }
        }

        public void InitializeCardIDDatabase()
        {                    
            //check if current database is initialized
            if(CardAsset.CardIDDatabase != null){                
                //clear it for immediate reset
                CardAsset.CardIDDatabase.Clear();
            } else {
                //initialize it if it hasn't been before
                CardAsset.CardIDDatabase = new Dictionary<int, CardAsset>();
            }
            //paths are relative "Resources/"
            //load all assets from 
            CardAsset[] allAssetsToAdd = Resources.LoadAll<CardAsset>("ScriptableObjects/Logic/Card/CardAssets");
            //loop over the assets, if exists add to db
            foreach(CardAsset asset in allAssetsToAdd)
            {
                if(asset != null)
                {
                    // IDnr must be unique; assets left at the default 0 collide and Add throws
                    // ArgumentException.
                    CardAsset.CardIDDatabase.Add(asset.IDnr, asset);
                }
            }
        }
    }
}
