// Stand-in for the native popup plug-in (MobileNativeMessage), a device dialog: prints its title and
// message, and raises OnComplete on the next frame, as if OK was tapped.
using System;
using UnityEngine;

public class MobileNativeMessage
{
    public event Action OnComplete;

    public MobileNativeMessage(string title, string message)
    {
        Console.WriteLine("[popup] " + title + ": " + message);
        Player.NextFrame(() =>
        {
            if (OnComplete != null)
                OnComplete();
        });
    }
}
