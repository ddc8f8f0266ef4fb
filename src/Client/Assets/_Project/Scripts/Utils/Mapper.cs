/*
 * Builds one AutoMapper configuration that upgrades campaign save data one format step at a time
 * (v1→v5→v6→v10→v11→v12) and exposes it through a generic Map call. The configuration is validated
 * when the mapper is constructed. Only adjacent-version maps are registered, so upgrading an old
 * save takes one call per step.
 */
using System.Linq;
using Bravator.Core.Domain.Enums;
using Bravator.Core.SaveData.Models;
using Bravator.Core.SaveData.Models.ContentVersion1;
using Bravator.Core.SaveData.Models.ContentVersion5;
using Bravator.Core.SaveData.Models.ContentVersion6;
using Bravator.Core.SaveData.Models.ContentVersion10;
using AutoMapper;
using Bravator.Core.SaveData.Models.ContentVersion11;
using Bravator.Core.SaveData.Models.ContentVersion12;

namespace Utils
{
    public class Mapper
    {
        /// <summary>
        /// Every campaign upgraded from v6 gets this crown count, whatever its earlier state.
        /// </summary>
        private const int CrownsCountForV10Migration = 3;
        private readonly IMapper _autoMapper;

        public static Mapper Instance { get; set; }

        public Mapper()
        {
            var expression = new MapperConfiguration(Configure);
            // Throws if any destination member has no source, which is why the new v6 and v10
            // members are explicitly ignored.
            expression.AssertConfigurationIsValid();
            _autoMapper = new global::AutoMapper.Mapper(expression);
        }

        public TDestination Map<TSource, TDestination>(TSource source)
        {
            // The source's runtime type, not TSource, selects which registered map is used.
            return _autoMapper.Map<TDestination>(source);
        }

        private void Configure(IMapperConfigurationExpression config)
        {
            // IsHalloween true becomes Festive; false becomes Normal.
            config.CreateMap<CampaignSaveModelv1, CampaignSaveModelv5>()
                .ForMember(m => m.CampaignMode, opt => opt.MapFrom(s => s.IsHalloween ? CampaignMode.Festive : CampaignMode.Normal));
            
            config.CreateMap<CampaignSaveModelv5, CampaignSaveModelv6>()
                .ForMember(m => m.PostQuestionSaveModel, opt => opt.MapFrom(s => CampaignSaveModelV5ToV6GetPostQuestion(s)))
                .ForMember(m => m.EncounteredNewAdviserCards, opt => opt.Ignore());

            // Act and node models map purely by matching member names.
            config.CreateMap<ActSaveModelv1, ActSaveModelv6>();
            config.CreateMap<ActNodeSaveModelv1, ActNodeSaveModelv6>();

            config.CreateMap<CampaignSaveModelv6, CampaignSaveModelv10>()
                .ForMember(m => m.CrownsCount, opt => opt.MapFrom(src => CrownsCountForV10Migration))
                .ForMember(m => m.SubFractionCode, opt => opt.Ignore());
            
            // No overrides here, so validation passes only if every v11 member has a same-named
            // v10 member, and likewise for v12 from v11.
            config.CreateMap<CampaignSaveModelv10, CampaignSaveModelv11>();
            
            config.CreateMap<CampaignSaveModelv11, CampaignSaveModelv12>();
        }

        /// <summary>
        /// Example: two rewards and non-null pot codes give null; two rewards, null pot codes and
        /// passed codes ["a","b"] give a passed question "b"; no rewards keep the v5 post question.
        /// </summary>
        private static QuestionSaveModel CampaignSaveModelV5ToV6GetPostQuestion(CampaignSaveModelv5 src)
        {
            // if there were rewards passed than previously pot questions are not in force
            if (src.Rewards.Length > 0 && src.LastPassedNodePotsQuestionCodes != null)
            {
                return null;
            }
            
            // if there are rewards but LastPassedNodePotsQuestionCodes is null - fill post question from longest collected question list
            if (src.Rewards.Length > 0 && !string.IsNullOrEmpty(src.PassedQuestionCodes?.LastOrDefault()))
            {
                return new QuestionSaveModel
                {
                    Code = src.PassedQuestionCodes.LastOrDefault(),
                    IsPassed = true
                };
            }

            // no rewards, return post regardless of the node
            return src.PostQuestionSaveModel;
        }
    }
}
