/*
 * Scans every type in the assembly of this object's runtime class and, for each of five attribute
 * kinds (document, requirement, inspect-point registrar, special character, mail event), stores
 * what the inherited RegistryTypes returns in a public dictionary from string to Type. Awake only
 * forwards to the base class and never calls Setup. The five dictionaries stay null until Setup
 * has run once, so Setup has to be called before any of them is read.
 */
using System.Collections.Generic;
using ResumePlease.Interview.Level.Requirements;
using GardeRen.AttributeType;
using System;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.InspectPoints;
using ResumePlease.Interview.Character;
using ResumePlease.DormSystem.Config.MailEvent;

namespace Assets.Scripts.ResumePlease
{
    public class GameAttributeTypeRegistryManager : AttributeTypeRegistryManager<GameAttributeTypeRegistryManager>
    {
        public Dictionary<string, Type> documents;
        public Dictionary<string, Type> requirements;
        public Dictionary<string, Type> inspectPoints;
        public Dictionary<string, Type> speicalCharacters;
        public Dictionary<string, Type> mailEvents;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
        }

        public void Setup()
        {
            // GetType() gives the runtime type, so a subclass declared elsewhere would make this
            // scan that subclass's assembly instead.
            var types = GetType().Assembly.GetTypes();
            documents = RegistryTypes<DocumentAttribute>(types);
            requirements = RegistryTypes<RequirementAttribute>(types);
            inspectPoints = RegistryTypes<InspectPointRegistrarAttribute>(types);
            speicalCharacters = RegistryTypes<SpeicalCharacterAttribute>(types);
            mailEvents = RegistryTypes<MailEventAttribute>(types);
        }
    }
}
