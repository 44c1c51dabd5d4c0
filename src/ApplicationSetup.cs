/*
 * Runs a setup block at most once per process; the first call sets the flag even when its block is
 * null, so later calls never run theirs.
 */
using UnityEngine;
using System;

public class ApplicationSetup {

    private static bool isInitialized = false;

    public static void Initialize(System.Action block) {
        if (!isInitialized) {
            isInitialized = true;

            if (block != null) {
                block();
            }
        }
    }

}
