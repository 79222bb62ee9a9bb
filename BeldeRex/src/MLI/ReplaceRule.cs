/*
 * An immutable pair of search and replacement text applied with String.Replace; the static Execute
 * applies several rules in sequence, each on the previous result. The char and int constructors
 * store ToString text. Struct equality compares both strings, which Languages uses to skip
 * duplicate rules.
 */
using System;
using System.Collections.Generic;

namespace BeldeRex.MLI
{
    public readonly struct ReplaceRule
    {
        public ReplaceRule(string replace, string with)
        {
            Replace = replace;
            With = with;
        }

        public ReplaceRule(string replace, char with) : this(replace, with.ToString())
        {

        }

        public ReplaceRule(string replace, int with) : this(replace, with.ToString())
        {

        }

        public string Replace { get; }
        public string With { get; }

        internal void Execute(ref string input)
        {
            input = input.Replace(Replace, With);
        }

        internal static void Execute(IEnumerable<ReplaceRule> replaceRules, ref string input)
        {
            foreach (var rule in replaceRules)
                input = input.Replace(rule.Replace, rule.With);
        }
    }
}
