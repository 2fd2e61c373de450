/*
 * Models one interview applicant, built from the InterviewCharacterConfig passed to Awake.
 * GenerateInformations fills the applicant's data with weighted random picks from that config, and
 * GenerateDocuments then builds the applicant's documents from it; GenerateDocuments reads
 * information.intern, so it must run after GenerateInformations. Requirement, QA and template
 * faults can be injected into the information or the documents. ResetFaultModel gathers the failed
 * level requirements, every document fault component and the QA requirements into one model.
 * InInterview, ShowNotShowDocument and OutInterview move the visible documents into and out of the
 * interview manager's folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Faults;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Helpers;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.Requirements;
using ResumePlease.Interview.Level.QA;
using UnityEngine;
using UnityEngine.AddressableAssets;
using GardeRen;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.Utils.Extensions;

namespace ResumePlease.Interview
{
    public class CharacterEntity : Entity
    {
        /// <summary>
        /// Set only in Awake through an `as` cast, so it is null when initData[0] is not an
        /// InterviewCharacterConfig.
        /// </summary>
        protected InterviewCharacterConfig _config;

        public InterviewCharacterConfig Config => _config;

        /// <summary>
        /// Replaced wholesale by GenerateInformations; GenerateHeadImg writes into it, so it must
        /// already exist then.
        /// </summary>
        public Information information;

        /// <summary>
        /// Null until GenerateDocuments runs; every lookup, remove and interview method below
        /// dereferences it.
        /// </summary>
        public List<InterviewBaseDocument> documents;

        /// <summary>
        /// Null until ResetFaultModel runs, so reading `fault` before then throws a
        /// NullReferenceException.
        /// </summary>
        public CharacterFaultModel faultModel;

        public bool fault =>  faultModel.HasFault;

        public bool isTutorial = false;

        /// <summary>
        /// Unity's global random state as it was when Awake ran, captured before any of the random
        /// generation below.
        /// </summary>
        public UnityEngine.Random.State initRandomState;

        /// <summary>
        /// Fault snapshot rebuilt by ResetFaultModel; the lists are filled there and not kept in
        /// sync with later document changes.
        /// </summary>
        public class CharacterFaultModel
        {
            public List<BaseRequirement> requirementList = new List<BaseRequirement>();
            public List<BaseDocumentFaultComponent> documentFaultList = new List<BaseDocumentFaultComponent>();
            
            //新增的QA要求
            public List<QARequirement> qARequirements = new List<QARequirement>();
            
            /// <summary>
            /// Any failed requirement or any document fault component counts as a fault, but QA
            /// requirements count only when IsFault is true. For example, with both lists empty and
            /// two QA requirements of which one reports IsFault, HasFault is true.
            /// </summary>
            public bool HasFault => requirementList.Count != 0 || documentFaultList.Count != 0 || qARequirements.Find(item=>item.IsFault()) != null;
        }

        public CharacterInspectConversations inspectConversations;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            // At least one init argument is required, because the config is read from index 0.
            if (initData.Length < 1)
            {
                throw new Exception("没有传入角色配置");
            }
            _config = initData[0] as InterviewCharacterConfig;
            // Snapshot taken here, after base.Awake, so it reflects the state before this
            // character's generation consumes random numbers.
            initRandomState = UnityEngine.Random.state;
            inspectConversations = AddComponent<CharacterInspectConversations>();
        }

        /// <summary>
        /// 重置角色的故障组件
        /// </summary>
        public void ResetFaultModel()
        {
            // A new model discards the previous lists, so repeated calls (ShowNotShowDocument
            // calls this again) do not accumulate duplicates.
            faultModel = new CharacterFaultModel();
            
            foreach (var requirement in LevelManager.Instance.requirements)
            {
                // Only requirements whose check fails for this character are recorded.
                if(!requirement.GetCheckResult(this))
                {
                    faultModel.requirementList.Add(requirement);
                }
            }
            
            // Flattens the fault components of every document, including hidden (notShow) and
            // absent (without) ones. For example, a graduate certificate with one component and a
            // CV with two gives three entries.
            List<BaseDocumentFaultComponent> allItems = documents.SelectMany(document => document.faultComponents).ToList();

            faultModel.documentFaultList = allItems;


            //检测新的问题.
            //这里由于Confirm阶段需要判断这些问题，因此作为基础作为知识往里面添加
            foreach (var qALazyness in LevelManager.Instance.qARequirementHandler.GetAllQARequirements())
            {
                // Every QA requirement is added whether or not it currently fails; HasFault
                // filters them with IsFault.
                faultModel.qARequirements.Add(qALazyness);
            }
        }

        public void GenerateInformations(InterviewCharacterConfig config)
        {
            information = new Information();
            information.applicantCategory = config.applicantCategory;
            information.illegalHeader = config.generate.image.illegal;

            var informationConfig = config.generate.information;

            // The weighted pick is null-checked here; a missing graduate entry stops generation
            // with an exception.
            var graduate = informationConfig.graduates.GetRandomItemByWeight(item => item.weight);
            if (graduate == null)
            {
                throw new Exception("没有毕业学校配置");
            }

            this.information.school = graduate.school.config;

            // The department id comes from a weighted pick; it is then matched by id in the
            // school's departmentConfigs, and Find yields null when no entry matches.
            var departmentId = graduate.departments.GetRandomItemByWeight(item => item.weight).department;
            this.information.department =
                this.information.school.departmentConfigs.Find(item => item.id == departmentId);

            this.information.gradTime = DateTimeHelper.RandomDateTime(GameManager.Setting.RightDateStart,
                GameManager.Setting.RightDateEnd);


            // With a custom range, the year pair covers 1 January of x through 31 December of y.
            // For example, x=1995 and y=1998 give a date between 1995-01-01 and 1998-12-31.
            if(config.generate.information.customBirthDateRange)
            {
                var vector2Int = config.generate.information.birthDateYearRange;
                var start = new DateTime(vector2Int.x, 1, 1);
                var end = new DateTime(vector2Int.y, 12, 31);
                this.information.birthDate = DateTimeHelper.RandomDateTime(start, end);
            }
            else
            {
                this.information.birthDate = GameManager.Setting.birthRightDate.RandomDateTime();
            }
            this.information.idExpiryDate = GameManager.Setting.idExpiryRightDate.RandomDateTime();
            // The residence reason is always WORK, whatever the config says.
            this.information.residenceReason = ResidenceReasonType.WORK;

            this.information.temporary = config.temporary;

            // When the weighted pick returns null, the intern count falls back to 0 and no
            // internships are generated.
            var intern = informationConfig.intern.interncount.GetRandomItemByWeight(item => item.weight);
            var internCount = intern == null ? 0 : intern.count;

            this.information.intern = new List<Information.InternInformation>();
            if (internCount > 0)
            {
                // Clamps the count to the configured list size. For example, a request for 5
                // internships with 3 configured entries logs an error and generates 3.
                if (internCount > informationConfig.intern.interns.Count)
                {
                    Log.Error($"实习公司数量超过了配置的数量: {internCount} > {informationConfig.intern.interns.Count},将会随机选择{informationConfig.intern.interns.Count}个实习公司");
                    internCount = informationConfig.intern.interns.Count;
                }
                
                // Works on a copy so that removing each picked entry leaves the config list
                // untouched; this draws without replacement, so no config entry is used twice.
                var interns = informationConfig.intern.interns.ToList();
                for (int i = 0; i < internCount; i++)
                {
                    if (interns.Count == 0)
                    {
                        Debug.LogError($"需要选择{internCount}个实习公司，但是可选的实习公司数量不足，已选择{this.information.intern.Count}个实习公司");
                        Debug.LogError($"角色id: {Id}, 角色名称: {this.information.name}");
                        // Returning here ends the whole method, so the mental, personality and
                        // employee-sheet data are not generated on this path.
                        return;
                    }
                    var internWeight = interns.GetRandomItemByWeight(item => item.weight);
                    interns.Remove(internWeight);
                    var internInformation = new Information.InternInformation();
                    internInformation.company.SetCompanyConfig(internWeight.company.config);
                    // A locked entry fixes the configured department id; otherwise the department
                    // is chosen at random for the company.
                    if (internWeight.lockDepartment)
                    {
                        internInformation.company.SetDepartmentId(internWeight.departmentId);
                    }
                    else
                    {
                        internInformation.RandomDepartment();
                    }
                    internInformation.internTime = internWeight.time;
                    
                    this.information.intern.Add(internInformation);
                }
            }
            
            var mental = config.generate.information.mental;
            this.information.mental = new Information.MentalInformation();
            // With integer bounds, Random.Range excludes its maximum, so the +1 makes y reachable.
            // For example, PI bounds (3,5) yield 3, 4 or 5.
            this.information.mental.PI =
                UnityEngine.Random.Range(mental.PI.x, mental.PI.y + 1);
            this.information.mental.BI =
                UnityEngine.Random.Range(mental.BI.x, mental.BI.y + 1);
            this.information.mental.SI =
                UnityEngine.Random.Range(mental.SI.x, mental.SI.y + 1);
            // The mental record is dated with the level's current date, not a random one.
            this.information.mental.date = LevelManager.Instance.CurrentDate;

            var personality = config.generate.information.personalityCertConfig;
            this.information.personality = new Information.PersonalityInformation();
            // No +1 is added to these two upper bounds, unlike the mental scores and the
            // employee-sheet values.
            this.information.personality.extroversion = UnityEngine.Random.Range(personality.extroversion.x, personality.extroversion.y);
            this.information.personality.teamwork = UnityEngine.Random.Range(personality.teamwork.x, personality.teamwork.y);
            this.information.personality.expiryDate = Information.PersonalityInformation.RightDate.RandomDateTime();

            // The sheet object is always created, but its fields stay at their defaults unless the
            // config has at least one performance entry.
            this.information.employeeSheet = new Information.EmployeeSheetInformation();
            if (config.generate.information.employeeSheetConfig != null &&
                config.generate.information.employeeSheetConfig.performance != null &&
                config.generate.information.employeeSheetConfig.performance.Count > 0)
            {
                var employeeSheet = config.generate.information.employeeSheetConfig;
                var performanceLevelConfig =
                    employeeSheet.performance.GetRandomItemByWeight(item => item.weight);
                // A null weighted pick falls back to performance level A.
                this.information.employeeSheet.performance = performanceLevelConfig == null
                    ? EmployeeSheetPerformanceLevel.A
                    : performanceLevelConfig.level;
                // The salary and entry-date values include both bounds, through the same +1 as the
                // mental scores.
                this.information.employeeSheet.dailySalary = UnityEngine.Random.Range(employeeSheet.dailySalaryRange.x, employeeSheet.dailySalaryRange.y + 1);
                this.information.employeeSheet.entryDate = UnityEngine.Random.Range(employeeSheet.entryDateMinMax.x, employeeSheet.entryDateMinMax.y + 1);
            }
        }

        public void GenerateDocuments()
        {
            documents = new List<InterviewBaseDocument>();
            // The graduate certificate is always created and is the first document in the list.
            var gard = CreateWithParent<GradCertDocument>(this);
            documents.Add(gard);
            
            //生成毕业证的其他类型,这里目前仅有一个，若有更多，则需要处理
            if (_config.generate.information.graduateDocumentWithoutConfigs.Count != 0)
            {
                var gradWithoutConfig = _config.generate.information.graduateDocumentWithoutConfigs
                    .GetRandomItemByWeight(item => item.weight);
                // Only the Without option marks the certificate as absent; any other option keeps
                // it.
                if (gradWithoutConfig.withoutType == CharacterGenerateInformationConfig.GraduateDocumentWithoutConfig
                        .WithoutType.Without)
                {
                 
                     gard.without = true;
                }
            }
         

            // Creates one internship certificate per generated internship and passes the index i,
            // so certificate i corresponds to information.intern[i].
            for (int i = 0; i < information.intern.Count; i++)
            {
                var internCert = CreateWithParent<InternCretDocument>(this, i);
                this.documents.Add(internCert);
            }


            var interns = GetDocuments<InternCretDocument>();
            //生成实习类型
            if (_config.generate.information.internDocumentWithoutConfigs.Count != 0)
            {
                var internWithoutConfig =  _config.generate.information.internDocumentWithoutConfigs
                    .GetRandomItemByWeight(item => item.weight).withoutType;
                
                switch (internWithoutConfig)
                {
                    case CharacterGenerateInformationConfig.InternDocumentWithoutConfig.WithoutType.With:
                        break;
                    // WithoutAll marks every internship certificate as absent, while WithoutOne
                    // marks a single one picked at random (only when at least one exists).
                    case CharacterGenerateInformationConfig.InternDocumentWithoutConfig.WithoutType.WithoutAll:
                        foreach (var intern in interns)
                        {
                            intern.without = true;    
                        }
                        break;
                    case CharacterGenerateInformationConfig.InternDocumentWithoutConfig.WithoutType.WithoutOne:
                        if (interns.Count >= 1)
                        {
                             var internItem = interns.GetRandomItem();
                             internItem.without = true;
                        }
                        break;
                }
            }

            
            // The optional documents below are created only when the level flag asks for them.
            if (LevelManager.Instance.needShowPersonalityCert)
            {
                var personalityCert = CreateWithParent<PersonalityCertDocument>(this);
                documents.Add(personalityCert);
                if(personalityCert != null)
                {
                    var personalityWithoutConfig = _config.generate.information.personalityCertConfig.without;
                    // An empty option list, or a weighted pick whose withoutType is 0, marks the
                    // document as absent; it is present only when a non-zero option is picked.
                    if (personalityWithoutConfig.Count == 0 || personalityWithoutConfig
                            .GetRandomItemByWeight(item => item.weight).withoutType == 0)
                    {
                        personalityCert.without = true;
                    }

                }
            }

            if (LevelManager.Instance.needShowEmployeeSheet)
            {
                var employeeSheet = CreateWithParent<EmployeeSheetDocument>(this);
                documents.Add(employeeSheet);
                if (employeeSheet != null)
                {
                    // Same rule as the personality certificate: an empty list or withoutType 0
                    // makes the employee sheet absent.
                    var employeeSheetWithoutConfig = _config.generate.information.employeeSheetConfig.without;
                    if (employeeSheetWithoutConfig.Count == 0 || employeeSheetWithoutConfig
                            .GetRandomItemByWeight(item => item.weight).withoutType == 0)
                    {
                        employeeSheet.without = true;
                    }
                }
            }
            
            
            if (LevelManager.Instance.needShowMentalCert)
            {
                var information = _config.generate.information;
                var mental = CreateWithParent<MentalCertDocument>(this);
                documents.Add(mental);
                // The mental certificate follows the same rule, using the mentalWithout list.
                if (information.mentalWithout.Count == 0 || information.mentalWithout
                        .GetRandomItemByWeight(item => item.weight).withoutType == 0)
                {
                    mental.without = true;
                }
            }

            if (LevelManager.Instance.needShowIdCard)
            {
                var information = _config.generate.information;
                var id = CreateWithParent<PermanentIDDocument>(this);
                documents.Add(id);
                // The permanent ID follows the same rule, using the permanentIDWithout list.
                if (information.permanentIDWithout.Count == 0 || information.permanentIDWithout
                        .GetRandomItemByWeight(item => item.weight).withoutType == 0)
                {
                    id.without = true;
                }
            }


            // The CV is always created; a single boolean in the config decides whether it is
            // absent.
            var cv = CreateWithParent<CVDocument>(this);
            documents.Add(cv);
            if (_config.generate.information.cvWithout == true)
            {
                cv.without = true;
            }
            

            //处理文档不显示的的随机
            var documentNotShowConfigs = _config.generate.information.documentNotShowConfigs;
            if (documentNotShowConfigs != null && documentNotShowConfigs.Count>0)
            {
                foreach (var documentNotShowConfig in documentNotShowConfigs)
                {
                    // Each entry is rolled on its own. A value of 0.3 hides every document of that
                    // type about 30% of the time, and a value of 1 or more always hides them.
                    // Hidden documents stay in the list.
                    if (documentNotShowConfig.value >= UnityEngine.Random.Range(0f, 1f))
                    {
                        var removeDocuments =  GetDocuments(documentNotShowConfig.document);
                        removeDocuments.ForEach(item =>
                        {
                            item.notShow = true;
                        });
                    }
                }
            }
        }

        public List<InterviewBaseDocument> GetDocuments(DocumentEnum document)
        {
          // Returns an empty list when nothing matches; the singular lookups below return null
          // instead.
          return documents.FindAll(item => item.type == document);
        }

        public InterviewBaseDocument GetDocument(DocumentEnum document)
        {
            return documents.Find(item => item.type == document);
        }

        public T GetDocument<T>() where T: InterviewBaseDocument
        {
            // Returns the first document of type T, or null when there is none.
            return documents.Find(item => item is T) as T;
        }
        
        
        public List<T> GetDocuments<T>() where T: InterviewBaseDocument
        {
            // Keeps list order, so internship certificates come back in intern index order.
            return documents.Where(item => item is T).Select(item=>item as T).ToList();
        }


        public bool RemoveDocument(DocumentEnum document)
        {
            // Removes only the first document of that type; returns false when none is found.
            return RemoveDocument(documents.Find(item => item.type == document));
        }

        public bool RemoveDocument<T>() where T: InterviewBaseDocument
        {
            return RemoveDocument(documents.Find(item => item is T));
        }

        /// <summary>
        /// A null argument (a failed lookup in the overloads above) returns false instead of
        /// touching the list.
        /// </summary>
        public bool RemoveDocument(InterviewBaseDocument document)
        {
            if (document != null)
            {
                return documents.Remove(document);
            }
            return false;
        }

        /// <summary>
        /// Applies a requirement fault or a QA fault to the information record; other fault types,
        /// including FaultTemplate, are ignored here.
        /// </summary>
        public void HandlerInformationFault(
            LevelCharacterGenerateConfig.CharacterGenerateConfig.CharacterGenerateFaultConfig faultConfig)
        {
            if (faultConfig.faultType == GenerateCharacterFaultType.Requirement)
            {
                var requirementIndex = faultConfig.requirementIndex;
                // requirementIndex selects the requirement from the level's requirement handler.
                var requirement = LevelManager.Instance.requirementHandle.GetRequirement(requirementIndex);
                requirement.FaultCharacterInformation(this.information);
            }
            
            
            
            if (faultConfig.faultType == GenerateCharacterFaultType.QA)
            {
                var qaItemEnum = faultConfig.qaItemEnum;
                var qaRequirement = LevelManager.Instance.qARequirementHandler.GetQARequirement(qaItemEnum);
                qaRequirement.FaultCharacterInformation(this.information);
            }
        }

        /// <summary>
        /// Applies a configured fault to the generated documents, so the documents must exist
        /// first. Unlike the information variant, this method also handles fault templates.
        /// </summary>
        public void HandlerDocumentFault(
            LevelCharacterGenerateConfig.CharacterGenerateConfig.CharacterGenerateFaultConfig faultConfig)
        {
            if (faultConfig.faultType == GenerateCharacterFaultType.Requirement)
            {
                var requirementIndex = faultConfig.requirementIndex;
                var requirement = LevelManager.Instance.requirementHandle.GetRequirement(requirementIndex);
                requirement.FaultCharacterDocument(this);
            }
            
            
            if (faultConfig.faultType == GenerateCharacterFaultType.QA)
            {
                var qaItemEnum = faultConfig.qaItemEnum;
                var qaRequirement = LevelManager.Instance.qARequirementHandler.GetQARequirement(qaItemEnum);
                qaRequirement.FaultCharacterDocument(this);
            }

            if (faultConfig.faultType == GenerateCharacterFaultType.FaultTemplate)
            {
                var template = faultConfig.template.config;
                if (template.faultType == FaultEnum.DocumentFault)
                {
                    foreach (var templateDocumentConfig in template.faultDocumentConfigs)
                    {
                        // The template component is added to every document of each listed type,
                        // including hidden or absent ones. When no document of a type exists, that
                        // entry does nothing.
                        var documents = this.GetDocuments(templateDocumentConfig.documentEnum);
                        foreach (var document in documents)
                        {
                            var faultComponent = document.AddComponent<FaultTemplateDocumentFaultComponent>(templateDocumentConfig);
                        }
                    }
                }
                else
                {
                    // Templates of any fault type other than DocumentFault stop generation with an
                    // exception.
                    throw new Exception($"没有处理过的错误类型: {template.faultType}");
                }
            }
            
        }
        

        /// <summary>
        /// Its GameObjects are destroyed in OutInterview, but the list itself is never cleared
        /// there.
        /// </summary>
        public List<GameObject> speicalDocuments = new List<GameObject>();


        public void SetupConversations()
        {
            inspectConversations.SetupConversations();
        }


        /// <summary>
        /// Publishes the entry event first, then sends only documents that are neither hidden nor
        /// absent to the folder. Special characters also get their configured special documents,
        /// added with a null first argument.
        /// </summary>
        public virtual void InInterview()
        {
            Publish(new Event_CharacterEntityIn());
            var documents = this.documents.FindAll(item => !item.notShow && !item.without);
            SingletonEntity<InterviewManager>.Instance.AddDocumentsToFolder(documents, true);
            if (Config.special)
            {
                SingletonEntity<InterviewManager>.Instance.documentFolder.AddDocument(null, Config.specialConfig.speicalDocuments);
            }
           
        }
        public virtual void StartInterviewConversation()
        {
            ConversationManager.Instance.PlayHello(this);
            // The greeting is played before the inspect state is set to Basic.
            InspectManager.Instance.SetState(InspectState.Basic);
        }
        public virtual void EndInterview()
        {
        }

        /// <summary>
        /// Destroys the UI of every document, visible or not, then the special GameObjects, and
        /// publishes the exit event last.
        /// </summary>
        public virtual void OutInterview()
        {
            foreach (var document in documents)
            {
                document.DestoryUI();
            }

            foreach (var gameObject in speicalDocuments)
            {
                GameObject.Destroy(gameObject.gameObject);
            }
            Publish(new Event_CharacterEntityOut());
        }

        /// <summary>
        /// 显示文档
        /// </summary>
        /// <param name="checkDocuement"></param>
        public virtual void ShowNotShowDocument( DocumentEnum checkDocuement)
        {
            // Unhides every document of the given type and recomputes the fault model before the
            // newly shown documents are added to the folder. The without flag is not checked here,
            // so absent documents of that type are added too.
            var showDocuments = new List<InterviewBaseDocument>();
            
            var documents = GetDocuments(checkDocuement);
            foreach (var document in documents)
            {
                document.notShow = false;
                showDocuments.Add(document);
            }
            this.ResetFaultModel();
            SingletonEntity<InterviewManager>.Instance.AddDocumentsToFolder(showDocuments, true);
        }
        
        /// <summary>
        /// Special characters get their configured name and a special head image that honours the
        /// illegal-header flag. Other characters get a random name, and the generator is given this
        /// entity, so information must already be filled.
        /// </summary>
        public void GenerateHeadImg(InterviewCharacterConfig config)
        {
            
            if (config.special)
            {
                information.name = config.specialConfig.name;
                information.headImg = HeadImgGenerator.GeneratorSpecial(config, information.illegalHeader);
            }
            else
            {
                information.name = CharacterHelper.RandomName();
                information.headImg = HeadImgGenerator.Generator(this);
            }
        }
    }
}
