/*
 * Builds a DragonBones armature on a target object and plays an animation. The animation name gets
 * a suffix based on the current Lean Localization language.
 */
using UnityEngine;
using DragonBones;
using Lean.Localization;

namespace Common {
public class DBones {

    public static void GoButtonShow(string actName, string skeName, GameObject target , int count ) {
        
        // For example, "go" in Japanese becomes "goriwen". Any language not listed gets the jianti
        // suffix. The suffixed name is used for both the armature and the animation.
        if(LeanLocalization.CurrentLanguage == "English"){
            actName += "yingwen";
        }else if(LeanLocalization.CurrentLanguage == "Traditional"){
            actName += "fanti";
        }else if(LeanLocalization.CurrentLanguage =="Japanese"){
            actName += "riwen";
        }else{
            actName += "jianti";
        }
         UnityFactory.factory.BuildArmatureComponent(actName,skeName,"","",target,true).animation.Play(actName, count);
    }

    
}
}
