/*
 * Drives selection and movement effects. Start creates four hidden selection indicators from
 * SelectedCuberPrefab under this object. Each Update places indicator i on the game's i-th
 * selected cuber and hides the rest. CuberMove plays the move sound and bursts two particle
 * systems at the landing point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using LitJson;
using fenladex;

public class FxManager : MonoBehaviour, IMeventListener<Mevent>
{
    public GameObject SelectedCuberPrefab;

    [Space]
    public ParticleSystem CuberMoveParticles;
    public ParticleSystem CuberMoveParticlesStomp;

    Game game;
    
    Transform[] selectedIndicators;
    
    void Awake()
    {
        Dependencies.Set(this);
        MeventDispatcher<Mevent>.Instance.AddListener(this);
    }

    void OnDestroy()
    {
        MeventDispatcher<Mevent>.Instance.RemoveListener(this);
    }

    private void Start()
    {
        game = Dependencies.Get<Game>();

        // Only four indicators exist, so cubers past the fourth in the selection get none.
        selectedIndicators = new Transform[4];
        for (int i = 0; i < selectedIndicators.Length; i++)
        {
            selectedIndicators[i] = Instantiate(SelectedCuberPrefab, transform, false).transform;
            selectedIndicators[i].gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        List<Cuber> selectedCubers = game.SelectedCubers;
        for (int i = 0; i < selectedIndicators.Length; i++)
        {
            Transform indicator = selectedIndicators[i];
            // With two selected cubers, for example, indicators 0 and 1 are shown and 2 and 3 are
            // hidden.
            if (selectedCubers.Count > i)
            {
                indicator.position = selectedCubers[i].transform.position;
                indicator.gameObject.SetActive(true);
            }
            else
            {
                indicator.gameObject.SetActive(false);
            }
        }
    }

    public void CuberMove(Cuber cuber, Vector3 newPos)
    {
        Dependencies.Get<AudioPlayer>().Play(AudioMap.ID.CuberMove, 0.3f);
        // Raised 0.05 units above newPos; both systems are moved there before emitting, so the
        // burst appears at the new position rather than the previous one.
        Vector3 offsetPos = newPos + new Vector3(0, 0.05f, 0);

        CuberMoveParticles.transform.position = offsetPos;
        CuberMoveParticlesStomp.transform.position = offsetPos;
        CuberMoveParticles.Emit(10);
        CuberMoveParticlesStomp.Emit(1);
    }
    
    #region Mevent

    public void OnMevent(Mevent mevent)
    {
        if (mevent.Type == Mevent.MeventType.LevelStart)
        {
        }
    }

    #endregion
}
