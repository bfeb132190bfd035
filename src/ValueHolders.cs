/*
 * Serializable data containers edited in the Unity inspector: spawn timing, drop chances, named
 * clips, sprite sets and simple named values.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;

#region GameStructs

[Serializable]
public class EnemyData {
   public GameObject obj;
   public float unlockTime;
   public int amount;
}

[Serializable]
public class DropChances {
   public GameObject droppedItem;
   public float chance;
}
#endregion

#region Audio
[Serializable]
public class NamedSound {
   public string name;
   public AudioClip sound;
}
#endregion

#region Art
[Serializable]
public class SpriteSetData {
   public string setName;
   public List<PartData> parts;
   /// <summary>
   /// Unity does not serialize dictionaries, so partsD starts empty and is filled only by
   /// InitializeDictionary.
   /// </summary>
   public Dictionary<string, Sprite> partsD = new Dictionary<string, Sprite>();

   /// <summary>
   /// Copies parts into partsD for lookup by name. Dictionary.Add throws on a duplicate part name,
   /// including when this runs twice on the same set.
   /// </summary>
   public void InitializeDictionary() {
      foreach (PartData i in parts) {
         partsD.Add(i.partName, i.sprite);
      }
   }
}

[Serializable]
public class PartData {
   public string partName;
   public Sprite sprite;
}
#endregion

#region Data Containers

[Serializable]
public class IntSeriesData {
   public string seriesName;
   public List<int> numbers;
}

[Serializable]
public class CharNamedData {
   public string name;
   public char data;
}

[Serializable]
public class IntNamedData {
   public string name;
   public int data;
   public int dataLimit;
}

[Serializable]
public class CharSetNamedData {
   public string name;
   public char[] data;
}

[Serializable]
public class StringNamedData {
   public string name;
   public string data;
}
#endregion
