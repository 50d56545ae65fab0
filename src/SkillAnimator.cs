using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillAnimator : MonoBehaviour

{   
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public IEnumerator AnimateSkill(string skillName, string user)

    {
        // The prefab path is built from user, skill and a "_0" suffix, and Resources.Load needs a
        // matching asset.
        GameObject sprite = Instantiate(Resources.Load<GameObject>("Sprites/Animations/Skills/"+user+"/"+skillName+"/"+skillName+"_0"), new Vector3(0,-0.255f,0), Quaternion.identity);

        sprite.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
        // The duration in seconds of the first layer's current state, used both to destroy the
        // effect and as the wait time.
        float animationLength = sprite.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
        Destroy(sprite, animationLength);
        yield return new WaitForSeconds(animationLength);

    }
}
