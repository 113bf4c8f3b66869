/*
 * Animates a UI Text counting from its current number up to a target over a set time, after an
 * optional delay. A looping tally sound plays during the count, and a finishing sound plays near
 * the end. The class is not a MonoBehaviour, so its owner calls CycleUpTextStart to arm it and
 * then calls Update once per frame until the count lands on targetNumber.
 */
using UnityEngine;
using UnityEngine.UI;



class CycleUpText
{
    public Text text;
    public int targetNumber;
    public float timeToCycle;
    float currentTime;
    private float m_DelayTime;
    public float DelayTime;

    int currentNumber;

    bool cycleUp = true;

    bool playingAudio = false;

    public bool PlayAudio = true;

    bool playedAudioStinger = false;

    public void CycleUpTextStart(bool reset = true)
    {
        // The delay is copied into a private working value, so the public DelayTime stays as
        // configured between runs.
        m_DelayTime = DelayTime;
        currentTime = 0;
        cycleUp = true;
        if (reset)
        {
            text.text = 0 + string.Empty;
            currentNumber = 0;
        }
        playingAudio = false;
        playedAudioStinger = false;
        // A target of zero has nothing to count, so the delay is dropped.
        if (targetNumber == 0)
        {
            m_DelayTime = 0;
        }
    }

    public void Update()
    {
        // Once cycleUp is false, or the number already equals the target, every later call does
        // nothing until CycleUpTextStart is called again.
        if (cycleUp && currentNumber != targetNumber)
        {
            currentTime += Time.deltaTime;
            if (PlayAudio && !playingAudio && currentTime > m_DelayTime)
            {
                GameAudioController.PlaySoundLooping(GameAudioController.Instance.TallyUp);
                playingAudio = true;
            }
            // Clamping the time means the last frame shows the exact end of the count rather than
            // overshooting it.
            if (currentTime > timeToCycle + m_DelayTime)
            {
                currentTime = timeToCycle + m_DelayTime;
                cycleUp = false;
            }

            // Worked example: timeToCycle 2, delay 0.5, target 1000, currentTime 1.5 gives (1.5 -
            // 0.5) / 2 * 1000 = 500.
            if (currentTime - m_DelayTime > 0)
                currentNumber = (int)((currentTime - m_DelayTime) / timeToCycle * targetNumber);

            // The stinger fires once less than 0.05 s of the count remains. Because the clamp
            // above runs first, the frame that overruns leaves zero remaining and also passes this
            // check.
            if (PlayAudio && (timeToCycle + m_DelayTime - currentTime) < 0.05f && !playedAudioStinger)
            {
                GameAudioController.StopSound(GameAudioController.Instance.TallyUp);
                GameAudioController.PlaySound(GameAudioController.Instance.TallyFinished);
                playedAudioStinger = true;
            }
               

            if (!cycleUp || currentNumber == targetNumber)
            {
                if (currentTime > m_DelayTime)
                {
                    cycleUp = false;
                    currentNumber = targetNumber;
                    if (PlayAudio)
                    {
                        GameAudioController.StopSound(GameAudioController.Instance.TallyUp);
                    }
                }
            }
            // "N0" shows whole numbers with group separators, for example 12,345.
            text.text = currentNumber.ToString("N0");
        }
    }
}
