namespace DSCommon.SlideService {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AnnotationType", Namespace="http://www.slidevendor.example/")]
    public enum AnnotationType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Line = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Arrow = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RoundedCurve = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FreeRoundedCurve = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Rectangle = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Ellipse = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Remark = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Position = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Angle = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Circle = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CircleThreePoints = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Arc = 11,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Polygon = 12,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Voice = 13,
    }
}
