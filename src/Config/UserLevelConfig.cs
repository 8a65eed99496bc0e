/*
 * One level row: GetUserLevelNeedBonus matches id against the level and returns value.
 */
using System;

namespace Config
{
    [Serializable]
    public class UserLevelConfig
    {
        public int id;
        public int value;
    }
}
