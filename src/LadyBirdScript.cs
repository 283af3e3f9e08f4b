using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Birds on their way out, one for each pending timer and in the same order, come first in
/// spawnedBirds; each woo or boredom takes the next one, and index 0 of usedLocations, its spot.
/// </summary>
public class LadyBirdScript : MonoBehaviour {

    public GameObject[] birdLadyPrefabs;
    public GameObject[] HeartsParticlePrefab;
    public List<GameObject> spawnedBirds;
    public AudioClip flySound;
    public List<Transform> spawnLocations;

    public List<int> usedLocations;
    public int startingAmountOfBirds;

    public List<float> timers;
    public bool bored = false;

    private void SpawnBird()
    {
        bool freeLocation = true;
        // Retries with a new random index until an unused spot turns up; it gives up when every
        // spot is used, or when no bird is left while a timer runs.
        int newLocation = Random.Range(0, spawnLocations.Count);
        
        for(int i = 0; i < usedLocations.Count; i++)
        {
            if(newLocation == usedLocations[i])
            {
                freeLocation = false;
                break;
            }
        }

        if(freeLocation)
        {
            spawnedBirds.Add(Instantiate(birdLadyPrefabs[0], spawnLocations[newLocation].position, spawnLocations[newLocation].rotation) as GameObject);
            usedLocations.Add(newLocation);
        }
        else
        {

            //if the spawnedBirds count is 0 but there is a timer running and it has not found a free spot...
            if ((spawnedBirds.Count == 0 && timers.Count > 0) || usedLocations.Count >= spawnLocations.Count)
            {
                return;
            }
            //...Keep looking till there is a spot found
            SpawnBird();
        }
        
    }


    // Use this for initialization
    void Start () {
        for (int i = 0; i < startingAmountOfBirds; i++ )
        {
            SpawnBird();
        }
	}

    public void BirdWooed()
    {
        if(spawnedBirds.Count > timers.Count)
        {
            spawnedBirds[timers.Count].GetComponent<Animator>().SetTime(0.24);
            spawnedBirds[timers.Count].GetComponent<Animator>().SetBool("Explode", true);
            spawnedBirds[timers.Count].GetComponent<Animator>().SetTime(0);
            // Update removes the bird half a second later, with hearts unless bored is set by
            // then.
            timers.Add(0.5f);
            if(usedLocations.Count > 0)
            {
                usedLocations.RemoveAt(0);
            }
            // Wooing frees a spot and spawns a replacement at once; BirdBored spawns none.
            SpawnBird();
            bored = false;
        }
       
    }

    public void BirdBored()
    {
        if(spawnedBirds.Count > timers.Count)
        {
            spawnedBirds[timers.Count].GetComponent<AudioSource>().PlayOneShot(flySound);

            spawnedBirds[timers.Count].GetComponent<Animator>().SetTime(0.24);
            spawnedBirds[timers.Count].GetComponent<Animator>().SetBool("Boredness", true);
            spawnedBirds[timers.Count].GetComponent<Animator>().SetTime(0);


            spawnedBirds[timers.Count].GetComponent<flyUp>().flyingAway = true;
            // Two seconds to fly off before Update removes it.
            timers.Add(2);

            if (usedLocations.Count > 0)
            {
                usedLocations.RemoveAt(0);
            }
            // One flag covers all pending timers, so the latest call decides whether hearts
            // appear.
            bored = true;
            
        }
    }

	// Update is called once per frame
	void Update () {

        for(int i = 0; i < timers.Count; i++)
        {
            timers[i] = timers[i] - Time.deltaTime;

            // An expired timer removes the bird it was set for, which sits at the same index.
            if(timers[i] <= 0 && spawnedBirds.Count > i)
            {
                if(bored == false)
                {
                    GameObject hearts = Instantiate(HeartsParticlePrefab[0], spawnedBirds[i].transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
                    // Hearts are destroyed two seconds after they appear.
                    Destroy(hearts, 2);
                }

                Destroy(spawnedBirds[i]);
                spawnedBirds.RemoveAt(i);
                timers.RemoveAt(i);
                i--;

            }
        }

        if(Input.GetKeyDown(KeyCode.A))
        {
            BirdWooed();
        }
	}
}
