<?xml version="1.0" encoding="utf-8"?>
<!-- SVG (as written by Toolkit.Drawing.SVG.Engines.SvgXmlUnparser) to a XAML Canvas. -->
<xsl:stylesheet version="1.0"
    xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:svg="http://www.w3.org/2000/svg"
    xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation"
    exclude-result-prefixes="svg">

  <xsl:output method="xml" indent="yes" omit-xml-declaration="yes"/>

  <!-- Document and groups: canvases. -->
  <xsl:template match="/svg:svg">
    <Canvas Width="{sum(@width)}" Height="{sum(@height)}">
      <xsl:call-template name="transform"/>
      <xsl:apply-templates select="svg:*"/>
    </Canvas>
  </xsl:template>

  <xsl:template match="svg:g" mode="shape">
    <Canvas>
      <xsl:if test="@opacity">
        <xsl:attribute name="Opacity"><xsl:value-of select="@opacity"/></xsl:attribute>
      </xsl:if>
      <xsl:call-template name="transform"/>
      <xsl:apply-templates select="svg:*"/>
    </Canvas>
  </xsl:template>

  <!-- Any other element with a transform is wrapped in a canvas that carries it. -->
  <xsl:template match="svg:*">
    <xsl:choose>
      <xsl:when test="@transform and not(self::svg:g)">
        <Canvas>
          <xsl:call-template name="transform"/>
          <xsl:apply-templates select="." mode="shape"/>
        </Canvas>
      </xsl:when>
      <xsl:otherwise>
        <xsl:apply-templates select="." mode="shape"/>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <!-- Not drawn: style, defs, animate, image, ... -->
  <xsl:template match="*" mode="shape"/>

  <!-- Shapes. -->
  <xsl:template match="svg:rect" mode="shape">
    <Rectangle Canvas.Left="{sum(@x)}" Canvas.Top="{sum(@y)}" Width="{sum(@width)}" Height="{sum(@height)}">
      <xsl:if test="@rx">
        <xsl:attribute name="RadiusX"><xsl:value-of select="@rx"/></xsl:attribute>
      </xsl:if>
      <xsl:if test="@ry">
        <xsl:attribute name="RadiusY"><xsl:value-of select="@ry"/></xsl:attribute>
      </xsl:if>
      <xsl:call-template name="paint">
        <xsl:with-param name="name" select="'Rectangle'"/>
      </xsl:call-template>
    </Rectangle>
  </xsl:template>

  <xsl:template match="svg:circle" mode="shape">
    <Ellipse Canvas.Left="{sum(@cx) - sum(@r)}" Canvas.Top="{sum(@cy) - sum(@r)}" Width="{2 * sum(@r)}" Height="{2 * sum(@r)}">
      <xsl:call-template name="paint">
        <xsl:with-param name="name" select="'Ellipse'"/>
      </xsl:call-template>
    </Ellipse>
  </xsl:template>

  <xsl:template match="svg:ellipse" mode="shape">
    <Ellipse Canvas.Left="{sum(@cx) - sum(@rx)}" Canvas.Top="{sum(@cy) - sum(@ry)}" Width="{2 * sum(@rx)}" Height="{2 * sum(@ry)}">
      <xsl:call-template name="paint">
        <xsl:with-param name="name" select="'Ellipse'"/>
      </xsl:call-template>
    </Ellipse>
  </xsl:template>

  <xsl:template match="svg:line" mode="shape">
    <Line X1="{sum(@x1)}" Y1="{sum(@y1)}" X2="{sum(@x2)}" Y2="{sum(@y2)}">
      <xsl:call-template name="paint">
        <xsl:with-param name="name" select="'Line'"/>
      </xsl:call-template>
    </Line>
  </xsl:template>

  <xsl:template match="svg:polyline" mode="shape">
    <Polyline Points="{@points}">
      <xsl:call-template name="paint">
        <xsl:with-param name="name" select="'Polyline'"/>
      </xsl:call-template>
    </Polyline>
  </xsl:template>

  <xsl:template match="svg:polygon" mode="shape">
    <Polygon Points="{@points}">
      <xsl:call-template name="paint">
        <xsl:with-param name="name" select="'Polygon'"/>
      </xsl:call-template>
    </Polygon>
  </xsl:template>

  <xsl:template match="svg:path" mode="shape">
    <Path Data="F1 {@d}">
      <xsl:call-template name="paint">
        <xsl:with-param name="name" select="'Path'"/>
      </xsl:call-template>
    </Path>
  </xsl:template>

  <!-- Text: y is the baseline; the anchor is kept by a wide block aligned on x. -->
  <xsl:template match="svg:text" mode="shape">
    <xsl:variable name="size">
      <xsl:choose>
        <xsl:when test="ancestor-or-self::*/@font-size">
          <xsl:value-of select="(ancestor-or-self::*/@font-size)[last()]"/>
        </xsl:when>
        <xsl:otherwise>16</xsl:otherwise>
      </xsl:choose>
    </xsl:variable>
    <xsl:variable name="anchor" select="(ancestor-or-self::*/@text-anchor)[last()]"/>
    <TextBlock Canvas.Top="{sum(@y) - $size}" FontSize="{$size}" Text="{.}">
      <xsl:choose>
        <xsl:when test="$anchor = 'middle'">
          <xsl:attribute name="Canvas.Left"><xsl:value-of select="sum(@x) - 5000"/></xsl:attribute>
          <xsl:attribute name="Width">10000</xsl:attribute>
          <xsl:attribute name="TextAlignment">Center</xsl:attribute>
        </xsl:when>
        <xsl:when test="$anchor = 'end'">
          <xsl:attribute name="Canvas.Left"><xsl:value-of select="sum(@x) - 10000"/></xsl:attribute>
          <xsl:attribute name="Width">10000</xsl:attribute>
          <xsl:attribute name="TextAlignment">Right</xsl:attribute>
        </xsl:when>
        <xsl:otherwise>
          <xsl:attribute name="Canvas.Left"><xsl:value-of select="sum(@x)"/></xsl:attribute>
        </xsl:otherwise>
      </xsl:choose>
      <xsl:if test="ancestor-or-self::*/@font-family">
        <xsl:attribute name="FontFamily"><xsl:value-of select="(ancestor-or-self::*/@font-family)[last()]"/></xsl:attribute>
      </xsl:if>
      <xsl:if test="(ancestor-or-self::*/@font-weight)[last()] = 'bold'">
        <xsl:attribute name="FontWeight">Bold</xsl:attribute>
      </xsl:if>
      <xsl:if test="@opacity">
        <xsl:attribute name="Opacity"><xsl:value-of select="@opacity"/></xsl:attribute>
      </xsl:if>
      <xsl:call-template name="brush">
        <xsl:with-param name="property" select="'TextBlock.Foreground'"/>
        <xsl:with-param name="colour" select="(ancestor-or-self::*/@fill)[last()]"/>
        <xsl:with-param name="opacity" select="(ancestor-or-self::*/@fill-opacity)[last()]"/>
      </xsl:call-template>
    </TextBlock>
  </xsl:template>

  <!-- Fill and stroke, inherited from the nearest element that sets them. -->
  <xsl:template name="paint">
    <xsl:param name="name"/>
    <xsl:variable name="stroke" select="(ancestor-or-self::*/@stroke)[last()]"/>
    <xsl:if test="@opacity">
      <xsl:attribute name="Opacity"><xsl:value-of select="@opacity"/></xsl:attribute>
    </xsl:if>
    <xsl:if test="$stroke and $stroke != 'none'">
      <xsl:attribute name="StrokeThickness">
        <xsl:choose>
          <xsl:when test="ancestor-or-self::*/@stroke-width">
            <xsl:value-of select="(ancestor-or-self::*/@stroke-width)[last()]"/>
          </xsl:when>
          <xsl:otherwise>1</xsl:otherwise>
        </xsl:choose>
      </xsl:attribute>
    </xsl:if>
    <xsl:if test="$name != 'Line'">
      <xsl:call-template name="brush">
        <xsl:with-param name="property" select="concat($name, '.Fill')"/>
        <xsl:with-param name="colour" select="(ancestor-or-self::*/@fill)[last()]"/>
        <xsl:with-param name="opacity" select="(ancestor-or-self::*/@fill-opacity)[last()]"/>
      </xsl:call-template>
    </xsl:if>
    <xsl:call-template name="brush">
      <xsl:with-param name="property" select="concat($name, '.Stroke')"/>
      <xsl:with-param name="colour" select="$stroke"/>
      <xsl:with-param name="opacity" select="(ancestor-or-self::*/@stroke-opacity)[last()]"/>
      <xsl:with-param name="default" select="'none'"/>
    </xsl:call-template>
  </xsl:template>

  <xsl:template name="brush">
    <xsl:param name="property"/>
    <xsl:param name="colour"/>
    <xsl:param name="opacity"/>
    <xsl:param name="default" select="'Black'"/>
    <xsl:variable name="value">
      <xsl:choose>
        <xsl:when test="$colour"><xsl:value-of select="$colour"/></xsl:when>
        <xsl:otherwise><xsl:value-of select="$default"/></xsl:otherwise>
      </xsl:choose>
    </xsl:variable>
    <xsl:if test="$value != 'none'">
      <xsl:element name="{$property}">
        <SolidColorBrush Color="{$value}">
          <xsl:if test="$opacity">
            <xsl:attribute name="Opacity"><xsl:value-of select="$opacity"/></xsl:attribute>
          </xsl:if>
        </SolidColorBrush>
      </xsl:element>
    </xsl:if>
  </xsl:template>

  <!-- transform="translate(x,y) scale(x,y) rotate(a,cx,cy) matrix(a,b,c,d,e,f)": XAML applies a group's children in order, SVG the list from the right. -->
  <xsl:template name="transform">
    <xsl:if test="normalize-space(@transform)">
      <Canvas.RenderTransform>
        <TransformGroup>
          <xsl:call-template name="transform-list">
            <xsl:with-param name="list" select="normalize-space(@transform)"/>
          </xsl:call-template>
        </TransformGroup>
      </Canvas.RenderTransform>
    </xsl:if>
  </xsl:template>

  <xsl:template name="transform-list">
    <xsl:param name="list"/>
    <xsl:if test="contains($list, ')')">
      <xsl:call-template name="transform-list">
        <xsl:with-param name="list" select="normalize-space(substring-after($list, ')'))"/>
      </xsl:call-template>
      <xsl:variable name="name" select="normalize-space(substring-before($list, '('))"/>
      <xsl:variable name="args" select="normalize-space(substring-before(substring-after($list, '('), ')'))"/>
      <xsl:variable name="a1" select="substring-before(concat($args, ','), ',')"/>
      <xsl:variable name="a2" select="substring-before(concat(substring-after($args, ','), ','), ',')"/>
      <xsl:variable name="a3" select="substring-before(concat(substring-after(substring-after($args, ','), ','), ','), ',')"/>
      <xsl:choose>
        <xsl:when test="$name = 'translate'">
          <TranslateTransform X="{$a1}" Y="{$a2}"/>
        </xsl:when>
        <xsl:when test="$name = 'scale'">
          <ScaleTransform ScaleX="{$a1}" ScaleY="{$a2}"/>
        </xsl:when>
        <xsl:when test="$name = 'rotate'">
          <RotateTransform Angle="{$a1}" CenterX="{$a2}" CenterY="{$a3}"/>
        </xsl:when>
        <xsl:when test="$name = 'matrix'">
          <MatrixTransform Matrix="{$args}"/>
        </xsl:when>
      </xsl:choose>
    </xsl:if>
  </xsl:template>

</xsl:stylesheet>
