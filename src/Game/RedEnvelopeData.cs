/*
 * Pairs a red packet's server config with its display type and open state.
 */
using Config;
using System;
using UnityEngine;

namespace Game
{
    public class RedEnvelopeData
    {
        public RedEnvelopeType Type;
        public RedEnvelopeState State;
        public RedPacketConfig Config;

        public bool IsOpen { get { return State == RedEnvelopeState.Open; } }
    }
}
